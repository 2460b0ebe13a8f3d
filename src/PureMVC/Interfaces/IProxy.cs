/*
 * PureMVC proxy contract: a name, untyped Data and two registration hooks.
 */
namespace PureMVC.Interfaces
{
	public interface IProxy
	{
		string ProxyName { get; }

		object Data { get; set; }

		void OnRegister();

		void OnRemove();
	}
}

/*
 * PureMVC command contract: one Execute method that takes an INotification.
 */
namespace PureMVC.Interfaces
{
	public interface ICommand
	{
		void Execute(INotification notification);
	}
}

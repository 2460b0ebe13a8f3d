/*
 * View lifecycle contract; OnShow and OnHide each take an Action callback.
 */
using System;

namespace jalvoLia
{
	public interface IView
	{
		void OnInit();

		void OnLoad();

		void OnShow(Action callback);

		void OnHide(Action callback);

		void OnDestory();

		void OnRegister();

		void OnRemove();
	}
}

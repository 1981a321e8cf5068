/*
 * Declares an activity that can be bound to a MainBinder, marshals delegate calls through Invoke,
 * and is told when to show or hide panels.
 */
using System;
using System.Windows.Forms;

namespace CompactFormManager
{
	public interface IBindableActivity
	{
		bool IsBound { get; set; }

		MainBinder MainBinder { get; set; }

		object Invoke(Delegate method, params object[] args);

		void Refresh();

		void NotifyShowPanel(Panel p, bool fullScreen, LockScreenType lockScreenType, LockType lockType);

		void NotifyHidePanel(Panel p);

		void Close();
	}
}

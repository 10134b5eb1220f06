/*
 * Hosts the mail window as four tabs: private dialogs, reports, system mail and contacts. Back
 * presses go first to the selected tab when it implements IRequireBack. While the panel exists it
 * listens to the mail manager's CounterChanged event and refreshes the unread badges on the first
 * three tabs; Clean detaches that listener.
 */
using Data;
using Braredex.Vikings;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class MailPanel : CaptionPanel
{
	private TabControl _tabs;

	public MailPanel()
	{
	}

	public override bool Back()
	{
		// Returns true only when the current tab consumed the back press. In that case the
		// caption's BackWasClicked flag is cleared so the press is not treated as closing the
		// panel.
		IRequireBack requireBack = this._tabs.GetTab(this._tabs.SelectedIndex) as IRequireBack;
		bool handled = requireBack != null && requireBack.Back();
		if (handled && this.CaptionControl != null)
		{
			this.CaptionControl.BackWasClicked = false;
		}
		return handled;
	}

	protected override void CreateControls()
	{
		// This is set before the base setup so that the base sees a panel that must not be cleaned
		// on close.
		this.DontCleanPanel = true;
		base.CreateControls();
		base.Caption = Language.Mail_Dialog.Win_Name;
		this._tabs = (base.AddChild(new TabControl(null, null, null), -1) as TabControl);
		TabButton tabButton = this._tabs.AddTab(new PrivateMailContent(this._tabs), TabButtonIcons.Dialog, null);
		tabButton.Text = Language.Mail_Dialog.Tab_Dialogs;
		tabButton = this._tabs.AddTab(new ReportMailContent(this._tabs), TabButtonIcons.Report, null);
		tabButton.Text = Language.Mail_Dialog.Tab_Reports;
		tabButton = this._tabs.AddTab(new SystemMailContent(this._tabs), TabButtonIcons.System, null);
		tabButton.Text = Language.Mail_Dialog.Tab_System;
		tabButton = this._tabs.AddTab(new ContactsContent(this._tabs), TabButtonIcons.Contact, null);
		tabButton.Text = Language.Mail_Dialog.Tab_Contacts;
		Core.Game.MailManager.CounterChanged += this.CounterChangedHandler;
		this.UpdateCounters();
	}

	public override void Clean()
	{
		base.Clean();
		Core.Game.MailManager.CounterChanged -= this.CounterChangedHandler;
	}

	private void CounterChangedHandler(MailCounterData v)
	{
		this.UpdateCounters();
	}

	private void UpdateCounters()
	{
		// The tab indices follow the AddTab order in CreateControls. The contacts tab (index 3)
		// gets no counter.
		this.UpdateCounter(MailGroup.UserPrivate, 0);
		this.UpdateCounter(MailGroup.Report, 1);
		this.UpdateCounter(MailGroup.System, 2);
	}

	private void UpdateCounter(MailGroup group, int tabIndex)
	{
		TabButton tabButton = this._tabs.GetTabButton(tabIndex);
		if (tabButton == null)
		{
			return;
		}
		// A group with no counter entry shows 0 unread.
		MailCounterData mailCounterData = (!Core.Game.User.MailCounters.ContainsKey(group)) ? null : Core.Game.User.MailCounters[group];
		tabButton.Counter = ((mailCounterData == null) ? 0 : mailCounterData.Unread);
		tabButton.UpdateCounter();
	}
}

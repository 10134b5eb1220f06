/*
 * Asks the user to confirm withdrawing their own request to join an alliance. On creation it reads
 * an AllianceRequestData from the panel data's "request" entry and fills the bound texts and the
 * crest from that request's alliance. The "yes" handler sends a cancel for the request's key and
 * goes back; the "no" handler only goes back. If there is no request, the texts and crest stay
 * empty and the "yes" button does nothing.
 */
using Data;
using static Language;
using EZData;
using UnityEngine;

public class AllianceCancelRequestByUserDialogContent : AllianceItemWithCrest
{
	private readonly Property<string> _privateShortMessageProperty = new Property<string>();

	private readonly Property<string> _privateAllianceNameProperty = new Property<string>();

	private readonly Property<string> _privateRemoveRequestButtonTextProperty = new Property<string>();

	private readonly Property<string> _privateCloseButtonTextProperty = new Property<string>();

	public Property<string> ShortMessageProperty
	{
		get
		{
			return _privateShortMessageProperty;
		}
	}

	public string ShortMessage
	{
		get
		{
			return ShortMessageProperty.GetValue();
		}
		set
		{
			ShortMessageProperty.SetValue(value);
		}
	}

	public Property<string> AllianceNameProperty
	{
		get
		{
			return _privateAllianceNameProperty;
		}
	}

	public string AllianceName
	{
		get
		{
			return AllianceNameProperty.GetValue();
		}
		set
		{
			AllianceNameProperty.SetValue(value);
		}
	}

	public Property<string> RemoveRequestButtonTextProperty
	{
		get
		{
			return _privateRemoveRequestButtonTextProperty;
		}
	}

	public string RemoveRequestButtonText
	{
		get
		{
			return RemoveRequestButtonTextProperty.GetValue();
		}
		set
		{
			RemoveRequestButtonTextProperty.SetValue(value);
		}
	}

	public Property<string> CloseButtonTextProperty
	{
		get
		{
			return _privateCloseButtonTextProperty;
		}
	}

	public string CloseButtonText
	{
		get
		{
			return CloseButtonTextProperty.GetValue();
		}
		set
		{
			CloseButtonTextProperty.SetValue(value);
		}
	}

	public AllianceCancelRequestByUserDialogContent()
		: base("AlliancePanel/AllianceCancelRequestByUserDialogContent")
	{
	}

	public void RemoveRequestButtonClick()
	{
		AllianceRequestData allianceRequestData = Data.Get<AllianceRequestData>("request");
		// With no "request" entry the click is ignored and the dialog stays open.
		if (allianceRequestData != null)
		{
			Core.Server.Alliance.CancelRequestToAlliance(allianceRequestData.Key);
			// Goes back right after issuing the cancel call, without waiting for a server reply.
			PanelManager.Back();
		}
	}

	public void CloseButtonClick()
	{
		PanelManager.Back();
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		// Stretches in both directions to fill the dialog body.
		IsFlexibleHeight = (IsFlexibleWidth = true);
		AllianceRequestData allianceRequestData = Data.Get<AllianceRequestData>("request");
		if (allianceRequestData != null)
		{
			// Uses the alliance on the request if it has one, otherwise the alliance of the
			// request's user.
			AllianceData allianceData = allianceRequestData.Alliance ?? allianceRequestData.User.Alliance;
			ShortMessage = Message.YouSureYouWantToWithdrawRequestForEntryIntoClan;
			// For example, tag "ABC" and name "Wolves" give "[ABC] Wolves".
			AllianceName = "[" + allianceData.Tag + "] " + allianceData.Name;
			RemoveRequestButtonText = Common.Yes;
			CloseButtonText = Common.Noo;
			// The inherited InitCrest parses the crest string into the icon and form textures.
			InitCrest(allianceData.Gerb);
		}
	}
}

/*
 * Modal error dialog with a caption taken from Data and no close button, above an alert background
 * that holds a ConnectionErrorContent and bottom spacing. Restart runs the Data "buttonAction" if
 * there is one and otherwise preloads the game again. Support opens the Russian or the English
 * help address depending on the current language. The static IsExist is true from CreateControls
 * until Clean.
 */
using UnityEngine;

public class ConnectionErrorDialog : DynamicDialog
{
    public ConnectionErrorDialog() : base("EmptyDialogWithShading")
    {
    }

    protected override void CreateControls()
	{
		base.CreateControls();

        DialogCaptionControl caption = new DialogCaptionControl(Data.Get<string>("caption"));
        // An empty handler is attached, so CloseClick on the caption does nothing instead of
        // playing the close sound and going back.
        caption.CloseClicked += () => {  };
        AddChild(caption);

        caption.CloseButtonVisible = false;

        DynamicControl background = AddChild(new AlertBackgroundControl());
        ConnectionErrorContent errorContent = background.AddChild<ConnectionErrorContent>();
        background.AddChild(new VBottomBorderSpacingControl(12));

        errorContent.RestartClicked += () =>
            {
                System.Action buttonAction = Data.Get<System.Action>("buttonAction");

                if (buttonAction != null)
                {
                    buttonAction();
                }
                else
                {
                    Core.Instance.Preload();
                }
            };
        errorContent.SupportClicked += () => 
            {
                if (LanguageInitializer.currentLang == "ru")
                {
                    Application.OpenURL(HelpBlock.QuestionUrlRu);
                }
                else
                {
                    Application.OpenURL(HelpBlock.QuestionUrlEn);
                }
            };

		IsExist = true;
	}

	public override void Clean() {
        base.Clean();
		IsExist = false;
	}

    public static bool IsExist
    {
        get; private set;
    }
	
	public override Point PreferableSize
    {
        get
        {
            return new Point(570, 560, 0);
        }
    }
}

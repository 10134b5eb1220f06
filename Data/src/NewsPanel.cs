/// <summary>
/// Shows a news list inside a background; choosing an item hides the list and opens a details
/// dialog in its place. Only one dialog exists at a time: building a new one first unsubscribes and
/// cleans the old one. The Next and Prev handlers are attached only when the list has a
/// neighbouring item; otherwise that navigation button is disabled, and clicking an active one
/// rebuilds the dialog for the neighbour. Back closes the dialog and shows the list again,
/// returning false when no dialog is open so the press is not consumed.
/// </summary>
public class NewsPanel : CaptionPanel, IRequireBack
{
	private NewsList _list;

	private NewsDetailsDialog _detailsDialog;

	private BackgroundControl _bg;

	public NewsPanel()
	{
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		this._bg = new BackgroundControl();
		base.AddChild(this._bg, -1);
		this._list = new NewsList();
		this._bg.AddChild(this._list, -1);
		this.Caption = "<TODO> Новости";
		if (this._list != null)
		{
			this._list.NewsItemSelected += this.NewsItemSelectedHandler;
		}
	}

	public override bool Back()
	{
		if (this._detailsDialog == null)
		{
			return false;
		}
		this._detailsDialog.NextButtonClicked -= this.NextButtonClickedHandler;
		this._detailsDialog.PrevButtonClicked -= this.PrevButtonClickedHandler;
		this._detailsDialog.RemoveButtonClicked -= this.RemoveButtonClickedHandler;
		this._detailsDialog.Clean();
		this._detailsDialog = null;
		this._list.Visible = true;
		return true;
	}

	private void NewsItemSelectedHandler(NewsItemBlock v)
	{
		this._list.Visible = false;
		this.CreateDetailsDialog(v);
	}

	private void CreateDetailsDialog(NewsItemBlock v)
	{
		if (this._detailsDialog != null)
		{
			this._detailsDialog.NextButtonClicked -= this.NextButtonClickedHandler;
			this._detailsDialog.PrevButtonClicked -= this.PrevButtonClickedHandler;
			this._detailsDialog.RemoveButtonClicked -= this.RemoveButtonClickedHandler;
			this._detailsDialog.Clean();
			this._detailsDialog = null;
		}
		this._detailsDialog = new NewsDetailsDialog(v);
		this._bg.AddChild(this._detailsDialog, -1);
		if (this._list.GetNextItem(v.ItemData) != null)
		{
			this._detailsDialog.NextButtonClicked += this.NextButtonClickedHandler;
		}
		else
		{
			this._detailsDialog.Navigation.IsNextEnabled = false;
		}
		if (this._list.GetPreviousItem(v.ItemData) != null)
		{
			this._detailsDialog.PrevButtonClicked += this.PrevButtonClickedHandler;
		}
		else
		{
			this._detailsDialog.Navigation.IsPrevEnabled = false;
		}
		this._detailsDialog.RemoveButtonClicked += this.RemoveButtonClickedHandler;
		this.Update();
	}

	private void RemoveButtonClickedHandler(NewsItemData v)
	{
		Core.Log("DISCUSS");
	}

	private void PrevButtonClickedHandler(NewsItemData v)
	{
		this.CreateDetailsDialog(this._list.GetPreviousItem(v));
	}

	private void NextButtonClickedHandler(NewsItemData v)
	{
		this.CreateDetailsDialog(this._list.GetNextItem(v));
	}
}

/*
 * Detailed offer view whose size is supplied by the caller rather than computed from the proposal
 * type, listing every present in one scroll area instead of six-per-row lines.
 */
using System;
using System.Collections.Generic;

public class BankOfferInDetail : BankOffer {

	private Point _preferableSize { get; set; }

    public override Point PreferableSize
    {
		get {
			return _preferableSize;
		}
	}

	public BankOfferInDetail(ProposalData proposalData, Point preferableSize, String prefabName, HintControl hint = null) : base(proposalData, prefabName, hint) {
		_preferableSize = preferableSize;
	}

	protected override void InitOfferPresents()
	{
		if (_proposalData.Presents.Count <= 0) {
			return;
		}
		Scroll scroll = AddChild<Scroll>();
        scroll.ScrollBarXOffset = 16;
		List<Data.PresentData> presents = _proposalData.Presents.List;
		for (Int32 i = 0; i < presents.Count; ++i) {
			// These items get no click handler, so they show no hint.
			scroll.AddChild(new BankBonusItem(presents[i], true));
		}
	}
}

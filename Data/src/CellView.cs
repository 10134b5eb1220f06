/*
 * Ties a map cell to a building placement entry through PlacementId. Start finds optional child
 * objects by name, shows the idle animation only when that placement is enabled and cell animation
 * mode is on, and hides both click animations. It also adds a placement label when the
 * ShowPlacements parameter is set. Clicks on enabled placements go to the city manager, which can
 * then toggle the click animation.
 */
using UnityEngine;


public class CellView : InteractiveMapObject {

	public GameObject Animation;
	private GameObject ClickAnimation;
	private GameObject ClickAnimationSmall;
	public int       PlacementId;
	public int       CityId =-1;
	// Use this for initialization
	protected void Start ()
	{

	   	DictionaryInfo.BuildingPlacement bp =   Core.Game.Dictionary.BuildingsPlacement[PlacementId];


	    Transform animationBuilding = transform.Find("animation");
		if (animationBuilding) Animation = animationBuilding.gameObject;
		Transform  btnClick = transform.Find("clickAnimation");
		if(btnClick) ClickAnimation = btnClick.gameObject;
		Transform btnClickS =transform.Find("clickAnimationSmall");
		if(btnClickS) ClickAnimationSmall = btnClickS.gameObject;


		// Missing children leave their fields null and are skipped here and in the later toggles.
		if(Animation) Animation.SetActive(bp.Enabled && Core.Game != null && Core.Game.BuildingManager != null && Core.Game.BuildingManager.ShowCellsAnimationMode);
		if(ClickAnimation) ClickAnimation.SetActive(false);
		if(ClickAnimationSmall) ClickAnimationSmall.SetActive(false);

		if(Core.Params.ShowPlacements) {
		   CreatePlacementLabel();
		}
	}



	public override void OnClick ()
	{
		if(Core.Game == null ||  Core.Game.Dictionary == null) return;

		DictionaryInfo.BuildingPlacement inf =   Core.Game.Dictionary.BuildingsPlacement[PlacementId];
		// Disabled placements ignore clicks, so the city manager never receives them.
		if(!inf.Enabled)return;
		Core.Game.CityManager.PlacementClicked(this);
	}

	public void StartClickAnimation(){
		if(ClickAnimation) ClickAnimation.SetActive(true);
	}
	public void StopClickAnimation(){
		if(ClickAnimation) ClickAnimation.SetActive(false);
	}

	public override void OnHover(bool hover){
	}

	void CreatePlacementLabel()
	{
		GameObject clone = Instantiate(Resources.Load <GameObject>("ViewPrefabs/ViewLabel/ViewLabel"));
		if (!clone)return ;
		clone.name = "placementLabel";
		// Parenting before setting localPosition makes the offset relative to the cell.
		clone.transform.parent = transform;
		clone.transform.localPosition = new Vector3 (50,-60);
		ViewLabel label = clone.GetComponent<ViewLabel>();
		label.Init (PlacementId,false);
	}
}

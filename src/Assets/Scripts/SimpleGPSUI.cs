/*
 * Pauses the game to show a GPS panel that lists fires on a fixed set of buttons, plus fuel and
 * depot choices. Show fills the buttons, fades the panel in, freezes time and audio, and starts
 * UpdateTime, which refreshes each label every second. Picking a destination or cancelling passes
 * the choice to the game manager, stops the timer, re-enables the camera and fades the panel out,
 * restoring time and audio at the end. The _done flag ignores further choices after the first.
 */
using UnityEngine;

public class SimpleGPSUI : MonoBehaviour
{
	public UIButton[] FireEmergencies;
	public UILabel NewItems;

	protected IWGameManager _ggm;
	protected bool _done;
	protected vp_Timer _timer;

	/// <summary>
	/// Caches the manager on first use; the cast yields null if the instance is another type.
	/// </summary>
	protected IWGameManager GGM {
		get {
			if (_ggm == null) {
				_ggm = GameManager.Instance() as IWGameManager;
			}
			return _ggm;
		}
	}

	public void OnNavigateFuel()
	{
		if (_done) {
			return;
		}

		// Uses the field that GGM caches during Show, so Show must run before this.
		_ggm.OnNavigateToFuel();
		OnCancel();
	}

	public void OnNavigateDepot()
	{
		if (_done) {
			return;
		}

		_ggm.OnNavigateToDepot();
		OnCancel();
	}

	public void OnNavigateFire()
	{
		if (_done) {
			return;
		}

		// The clicked button's Tag holds the FireObjectData stored by Show.
		var tag = UIButton.current.GetComponent<Tag>();
		_ggm.OnNavigateToFire(tag.ObjectValue as FireObjectData);
		OnCancel();
	}

	public void OnCancel()
	{
		_done = true;
		if (_timer) {
			_timer.Cancel();
			_timer = null;
		}

		var vim = _ggm.LocalVehicle.GetComponent<VehicleInputManager>();
		if (vim) {
			vim.CameraScript.enabled = true;
		}

		var tween = GetComponent<TweenAlpha>();
		// Deactivation and the restoring of time and audio wait until the reverse fade finishes.
		tween.SetOnFinished(() => {
			gameObject.SetActive(false);
			Time.timeScale = 1f;
			AudioListener.pause = false;
		});
		tween.PlayReverse();
	}

	public void Show(FireObjectData[] fires, int newitems)
	{
		_done = false;

		var vim = GGM.VIM;
		if (vim) {
			vim.CameraScript.enabled = false;
		}

		for (int i = 0; i < FireEmergencies.Length; i++) {
			// Buttons past the end of fires are disabled and blanked.
			FireEmergencies[i].isEnabled = i < fires.Length;
			var tag = FireEmergencies[i].GetComponent<Tag>();
			if (i < fires.Length) {
				var fdata = fires[i];
				tag.ObjectValue = fires[i];
				var helper = FireEmergencies[i].GetComponent<WidgetHelper>();
				var lbl = helper.Widgets[0] as UILabel;
				var icon = helper.Widgets[1] as UISprite;

				lbl.text = fdata.Name + ", " + fdata.LastGPSDistance + " km";
				// Categories 1, 2 and 4 each get their own icon and colour; any other value, such
				// as 3, uses the category 2 look.
				if (fdata.Category == 1) {
					icon.spriteName = "Fire_1_ico";
					lbl.color = SSTools.darkgreen;
				} else if (fdata.Category == 2) {
					icon.spriteName = "Fire_2_ico";
					lbl.color = SSTools.orange;
				} else if (fdata.Category == 4) {
					icon.spriteName = "Fire_3_ico";
					lbl.color = Color.red;
				} else {
					icon.spriteName = "Fire_2_ico";
					lbl.color = SSTools.orange;
				}
			} else {
				tag.ObjectValue = null;
				var helper = FireEmergencies[i].GetComponent<WidgetHelper>();
				var lbl = helper.Widgets[0] as UILabel;
				var icon = helper.Widgets[1] as UISprite;
				lbl.text = string.Empty;
				icon.spriteName = "Empty";
			}
		}

		NewItems.gameObject.SetActive(newitems > 0);
		// For example, 3 gives "3 new items available!" with a red count and orange text; 1 drops
		// the "s".
		NewItems.text = "[ff0000]" + newitems.ToString() + "[-] [" + 
				NGUIText.EncodeColor32(SSTools.orange) + "] new item" + (newitems > 1? "s": string.Empty) + " available![-]";

		gameObject.SetActive(true);

		var tween = GetComponent<TweenAlpha>();
		// Clearing removes the callback that OnCancel added, so the fade-in does not hide the
		// panel when it finishes.
		tween.onFinished.Clear();
		tween.ResetToBeginning();
		tween.PlayForward();

		Time.timeScale = 0f;
		AudioListener.pause = true;
		UpdateTime();
	}

	private void UpdateTime()
	{
		// Schedules itself again after one second, keeping the handle so OnCancel can stop the
		// loop.
		_timer = vp_Timer.In(1f, UpdateTime, 1);
		
		for (int i = 0; i < FireEmergencies.Length; i++) {
			var tag = FireEmergencies[i].GetComponent<Tag>();
			if (tag.ObjectValue != null) {
				var fdata = tag.ObjectValue as FireObjectData;
				var helper = FireEmergencies[i].GetComponent<WidgetHelper>();
				var lbl = helper.Widgets[0] as UILabel;
				
				// The countdown is the fire's FireTime minus the current SSTools.Seconds() value.
				lbl.text = fdata.Name + ", " + fdata.LastGPSDistance + " km, " + SSTools.FormatTime(fdata.FireTime - SSTools.Seconds());
			}
		}
	}
	
}

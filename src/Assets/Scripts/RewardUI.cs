/// <summary>
/// Shows an end-of-run reward panel whose rows count up from zero, and adds ad money to the reward
/// while the panel is open. Show resets all state, starts each ProgressScroller, labels the
/// challenge row by its unit and fades the panel in. UpdateAdStatus collects ad rewards in
/// _admoney, and OnRewardCompleted, run when the reward count ends, plays a further count from the
/// old total to the new one. OnOk hands base plus any unfolded ad money to the ok callback once,
/// then fades out. _done blocks repeated OK presses and later reward animations.
/// </summary>
public class RewardUI : UnityEngine.MonoBehaviour
{
	public UILabel AdLbl;
	public ProgressScroller Reward, Mileage, Fuel, Bonus, Challenge;
	public UILabel ChallengeText;

	private bool _done = false;
	private bool _animDone = false;
	private int _baseReward;
	private int _admoney;
	private SSTools.Callback _onAdCallback;
	private SSTools.CallbackArg _onOkCallback;

	public void OnOk()
	{
		if (_done) {
			return;
		}

		if (_onOkCallback != null) {
			// Ad money that arrived during a running count has not yet been folded into
			// _baseReward, so both are added here.
			_onOkCallback(_baseReward + _admoney);
		}
		Hide();
	}

	private void Hide()
	{
		var tween = GetComponent<TweenAlpha>();
		tween.SetOnFinished(() => {
			gameObject.SetActive(false);
		});
		tween.PlayReverse();
		// Set before the fade ends, so OK presses during the fade-out are ignored.
		_done = true;
	}

	public void OnBonus()
	{
		if (_onAdCallback != null) {
			_onAdCallback();
		}
	}

	public void Show(int adValue, bool ads, int reward, int distance, int fuel, int bonus, string cobj, int cbase, int cchange, 
		SSTools.CallbackArg okCallback, SSTools.Callback adCallback)
	{
		_done = false;
		_admoney = 0;
		_baseReward = reward;
		_animDone = false;
		_onAdCallback = adCallback;
		_onOkCallback = okCallback;
		Reward.ValueBegin = 0;
		Reward.ValueEnd = reward;
		Mileage.ValueBegin = 0;
		Mileage.ValueEnd = distance;
		Fuel.ValueBegin = 0;
		Fuel.ValueEnd = fuel;
		Bonus.ValueBegin = 0;
		Bonus.ValueEnd = bonus;

		if (cobj == "weight") {
			// Weights over 2000 are shown in tonnes, with integer division truncating: cbase 3500
			// and cchange 2500 become 3 and 2.
			if (cchange > 2000) {
				ChallengeText.text = "Challenge (t):";
				cbase /= 1000;
				cchange /= 1000;
		
			} else {
				ChallengeText.text = "Challenge (kg):";
			}
		} else if (cobj == "jobs") {
			ChallengeText.text = "Challenge (jobs):";
		} else if (cobj == "distance") {
			ChallengeText.text = "Challenge (km):";
		} else {
			ChallengeText.text = "Challenge:";
		}
		
		Challenge.ValueBegin = cbase;
		Challenge.ValueEnd = cbase + cchange;
		// A zero or negative change shows a dash instead of animating.
		if (cchange > 0) {
			Challenge.PlayProgress();
		} else {
			Challenge.ActiveValue.text = "-";
		}

		Reward.PlayProgress(OnRewardCompleted);
		Mileage.PlayProgress();
		Fuel.PlayProgress();
		Bonus.PlayProgress();

		gameObject.SetActive(true);

		AdLbl.text = ads? "+$" + adValue.ToString(): "Free money not available!";
		
		var btn = AdLbl.GetComponentInParent<UIButton>();
		btn.isEnabled = ads;

		var tween = GetComponent<TweenAlpha>();
		// Clears the deactivation handler left by an earlier Hide, which would otherwise switch
		// the panel off as soon as it faded in.
		tween.onFinished.Clear();
		tween.value = 0;
		tween.PlayForward();
	}

	public void UpdateAdStatus(bool ads, int adValue, bool reward)
	{
		AdLbl.text = ads? "+$" + adValue.ToString(): "Free money not available!";
		
		var btn = AdLbl.GetComponentInParent<UIButton>();
		btn.isEnabled = ads;

		if (reward) {
			_admoney += adValue;
			// If the count has already finished, the extra count starts now; otherwise the running
			// count's completion handler picks it up.
			if (_animDone) {
				OnRewardCompleted();
			}
		}
	}

	private void OnRewardCompleted()
	{
		if (_done) {
			return;
		}

		// With base 100 and ad money 50, the reward counts from 100 to 150, and base becomes 150
		// with nothing pending.
		if (_admoney > 0) {
			Reward.ValueBegin = _baseReward;
			Reward.ValueEnd = _admoney + _baseReward;
			_baseReward += _admoney;
			_admoney = 0;
			_animDone = false;
			Reward.PlayProgress(OnRewardCompleted);
		}
		_animDone = true;
	}
}

/*
 * Decides on each counted click whether to show an interstitial: it never shows for paying players
 * and needs two separate percentage rolls to pass.
 */
using UnityEngine;

public class ClickBtnCount : MonoBehaviour
{
	public RenreViaManager _renreViaManager;
	public Generator _generator;

	private ADMob _adMob;
	public bool _pay;
	private int _adPopUpRate;

	void Start()
	{
		_adMob = GetComponent<ADMob>();
		if (_generator._chapterMaxStage[0] > 49)
		{
			_adPopUpRate = 50;
		}
	}

	public void ConutAdNum()
	{
		// The second chance tracks chapter 0's max stage until that reaches 50 or more, and then
		// it stops updating. For example, stage 12 gives a 12% roll, so Start presets 50 for
		// players already past stage 49.
		if(_adPopUpRate < 50) 
			_adPopUpRate = _generator._chapterMaxStage[0];

		if (Random.Range(0, 100) < _renreViaManager._admobRate && !_pay && Random.Range(0, 100) < _adPopUpRate)
		{
			_adMob.ShowInterstitialAd();
		}

	}
}

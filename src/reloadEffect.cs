/*
 * reload hides the parent sprite and lights this object's dots one every 0.12 s, clearing the
 * matching dots on redBG's own reloadEffect as it goes. It then relights all of redBG's dots,
 * hides its own and shows the parent. StartAimFillerCoroutine drains a fill image from full to
 * empty over a given time, tinting its parent white during the drain and red at the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class reloadEffect : MonoBehaviour {
	public GameObject[] greenDots;
	public Image FireFillerParent;
	public Image FireFiller;
	public tk2dSprite parent;
	public GameObject redBG;
	public Color white;
	public Color red;
	public Color Hide;
	public Color Show;

	// Use this for initialization
	void Start () {
	
	}

	public IEnumerator reload(){
		parent.color=Hide;
		HideAll();
		redBG.SetActive(true);
		for(int i=0;i < greenDots.Length;i++) {
			greenDots[i].SetActive(true);
			// redBG's reloadEffect needs at least as many dots as this one.
			redBG.GetComponent<reloadEffect>().greenDots[i].SetActive(false);
			yield return new WaitForSeconds(0.12F);
		}
		redBG.SetActive(false);
		
		for(int i=0;i < redBG.GetComponent<reloadEffect>().greenDots.Length;i++) {
			redBG.GetComponent<reloadEffect>().greenDots[i].SetActive(true);
		}
		
		HideAll();
		parent.color=Show;
		// Five dots take 0.6 s, then this coroutine waits a further second.
		yield return new WaitForSeconds(1f);
		
		
		
	}
	void HideAll(){
		
		for(int i = 0; i < greenDots.Length; i++) {
			greenDots[i].SetActive(false);
		
		}
		
	}
	public IEnumerator StartAimFillerCoroutine(float time){	
		FireFiller.fillAmount = 1;
		FireFillerParent.color =white;
		if(FireFiller!=null){
			while(true){
				// With time 2 the fill drops 0.5 per second, so it empties in about two seconds at
				// any frame rate.
				FireFiller.fillAmount -= 1f / time * Time.deltaTime;		
				yield return new WaitForEndOfFrame();
				if(FireFiller.fillAmount<=0){
					break;
				}
			}
		}
		FireFillerParent.color =red;
		
	}

}

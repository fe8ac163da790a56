/*
 * Drives a pooled hit flash. Each enable resets the dianji flash to alpha 1.2 and scale 0.17 and
 * spins ParticleRoot by a random whole angle. The flash then fades and grows every frame and
 * finally returns itself to the EffectFontPool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class DIanjiTexiao : MonoBehaviour {
	
	public UIPanelManager PanelManager;
	public AudioClip[] attacksounds;
	public AudioClip punchSound;
	public Transform toup;
	public Transform[] FBobj;
	
	public Transform dianji;
	
	public Transform ParticleRoot;
	
	public EffectFontPool efPool;
	
	void Start () {
		// OnEnable runs before Start on the first enable, but ReturnToPool comes only after about
		// 0.2 s, so efPool is set by then.
		efPool=FindObjectOfType(typeof(EffectFontPool)) as EffectFontPool;
		
	}
	
	
	void OnEnable()
	{
		// Runs when the object is made and again each time the pool reuses it.
		StartCoroutine(ShowFB());
	}
	
	public IEnumerator ShowFB(){
		
		float t=2;//控制时间长短
		
		float ss=1.2f;
		float uu=0.17f;
		Color  c = dianji.renderer.material.color;
		
		c.a = ss;
		dianji.renderer.material.color = c;
		dianji.transform.localScale=new Vector3(uu,uu,uu);
		
		yield return null;
		
		int rr=Random.Range(0,360);
		
		if(ParticleRoot!=null)
			ParticleRoot.Rotate(Vector3.forward*rr);
		
		while(t>0){
			
			// t falls 10 per second, so the loop lasts about 0.2 s. In that time alpha drops by
			// about 1.0, to roughly 0.2, and scale grows by about 0.5, to roughly 0.67.
			ss-=5*Time.deltaTime;
		
			uu+=2.5f*Time.deltaTime;
			
			t-=10*Time.deltaTime;
			
			Color  cc = dianji.renderer.material.color;
			cc.a = ss;
			dianji.renderer.material.color = cc;
			dianji.transform.localScale=new Vector3(uu,uu,uu);
			
			if(t<=0)
				ReturnToPool();
			
			yield return null;
		}

	}
	
	public void ReturnToPool(){
		// The index 01 is the integer 1.
		efPool.UnspawnEffect(01,gameObject);
	}
}

/*
 * Gives this object its own copy of its material with a custom render queue, so other users of the
 * shared material keep theirs; the copy is destroyed along with the object.
 */
using UnityEngine;

public class SetRenderQueue : MonoBehaviour {
	
	public int renderQueue = 3000;
	
	
	Material mMat;
	
	void Start ()
	{		
		Renderer ren = GetComponent<Renderer>();
		
		if(ren == null)
		{
			ParticleSystem ps = GetComponent<ParticleSystem>();
			
			if(ps != null)
			{
				ren = ps.GetComponent<Renderer>();
			}
		}
		
		if(ren != null)
		{
			mMat = new Material (ren.sharedMaterial);
			mMat.renderQueue = renderQueue;
			ren.material = mMat;
		}		
	}
	
	void OnDestroy()
	{
		if(mMat != null) Destroy(mMat);
	}
}

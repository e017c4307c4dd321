/*
 * Runs per-frame scale tweens on transforms through a singleton MonoBehaviour that creates itself
 * on first use. Callers go through Scale, which drops any queued animation for the same transform
 * and adds a ScaleAnim. The singleton's Update steps every queued animation each frame. Each
 * ScaleAnim eases toward its target, optionally returns to its starting scale, then fires its
 * callback and removes itself from the shared list.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Holds one animation's transform, speed, start and end values and callback; the base Update does
/// nothing, so subclasses supply the motion.
/// </summary>
public class DataAnim
{
	public Transform obj;
	public AnimationCallback callback;
	public float speed = 6f;
	public Vector3 initialValue = Vector3.zero;
	public Vector3 targetValue = Vector3.zero;
	/// <summary>
	/// The constructor always overwrites this with its cameback argument.
	/// </summary>
	public bool	needToCameBack = true;
	
	public DataAnim (Transform obj,float speed, Vector3 targetValue, AnimationCallback callback,bool cameback=false){
		this.obj = obj;
		this.speed = speed;
		this.targetValue = targetValue;
		this.callback = callback;
		this.needToCameBack = cameback;
	}	
	public virtual void Update ()
    {
    }
}

public class ScaleAnim : DataAnim {
	public ScaleAnim (Transform obj,float speed, Vector3 targetValue, AnimationCallback callback,bool cameback =false):
		base(obj, speed, targetValue, callback,cameback){
		// Captured at construction, so a return trip goes back to the scale the transform had when
		// the animation was queued.
		initialValue = obj.localScale;	
	}
	public override void Update ()
    {
		// Lerping from the current scale by deltaTime*speed covers a share of the remaining gap
		// each frame, so the motion slows near the target; at speed 10 and 60 fps that is about a
		// sixth per frame.
		obj.localScale =  Vector3.Lerp(obj.localScale,targetValue,Time.deltaTime*speed);
		// Within 0.01 counts as arrived; the scale is left there, not snapped to the exact target.
		if(Vector3.Distance(obj.localScale, targetValue) < 0.01f){
			if(needToCameBack){
				//Anima effetto
				targetValue = initialValue;
				needToCameBack = false;
			}else{
				if(callback != null){
					callback();
				}
				BasicAnimation.Instance.AllAnimations.Remove(this);
			}	
		}					
	}
}

public class BasicAnimation : MonoBehaviour
{
    private static BasicAnimation instance = null;
    public static BasicAnimation Instance
    {
        get
        {
            if (instance == null)
            {
                // When no scene instance exists, one is created here, so callers never need to
                // place one.
                instance = new GameObject("-BasicAnimation").AddComponent<BasicAnimation>();
                instance.allAnimations = new List<DataAnim>();
            }
            return instance;
        }
    }
	private List<DataAnim> allAnimations;
	public List<DataAnim> AllAnimations {
		get {
			return allAnimations;
		}
	}

	private void Awake ()
    {
        if (instance == null)
        {
            instance = this;
            allAnimations = new List<DataAnim>();
        }
	}

	void Update () {
		for(int a=0;a<allAnimations.Count;a++){
			DataAnim anim = allAnimations[a];
			anim.Update();
			// A finished animation removes itself; the next one has moved into its place.
			if(a < allAnimations.Count && allAnimations[a] != anim) a--;
		}
	}

	/// <summary>
	/// Find returns the first animation on obj; it is removed without its callback ever running.
	/// </summary>
	public void Scale(Transform obj,Vector3 targetScale, float speed, AnimationCallback callback,bool cameback = true){
		DataAnim anim = allAnimations.Find(delegate(DataAnim animData) {
			if(animData.obj == obj){
				return true;
			}return false;
		});
		if(anim != null){
			allAnimations.Remove(anim);
		}
		allAnimations.Add(new ScaleAnim(obj,speed,targetScale,callback,cameback));
	}

	/// <summary>
	/// Scales to the target and stays there, with no callback.
	/// </summary>
	public void Scale(Transform obj,Vector3 targetScale, float speed){
		Scale(obj,targetScale,speed,null,false);
	}

}

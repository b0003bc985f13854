using UnityEngine;
using UnityEngine.UI;
using System.Collections;

  /// <summary>
  /// Homing missile that flies at a fixed speed and steers only by turning toward its target.
  /// </summary>
  public class Script__Missile : MonoBehaviour
  {
    /*=====( Public Var )========================================================================*/
    public Rigidbody homingMissile;
    public float missileVelocity = 400.0f;
	public float turn = 20.0f;
    public float fuseDelay;
    public string targetTag;
    public Transform target;
    Script__GameManager script__GameManager;

    public string damage;

    private static Text textNotice;    

    /// <summary>
    /// Re-enabling a pooled missile restarts its fuse here; an ENEMY missile drops the target of
    /// its last flight and waits for Fire to give it one.
    /// </summary>
    void OnEnable(){
        textNotice = GameObject.Find("CanvasBack").gameObject.transform.FindChild("TEXT_NOTICE").GetComponent<Text>();
        script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();
        if(targetTag == "ENEMY"){
            target = null;
        }

        StartCoroutine(Fire());
	}

    void Start() {
        textNotice = GameObject.Find("CanvasBack").gameObject.transform.FindChild("TEXT_NOTICE").GetComponent<Text>();
        script__GameManager = GameObject.Find("GameManager").GetComponent<Script__GameManager>();

        StartCoroutine(Fire());
    }

    /// <summary>
    /// Nothing moves until a target is assigned.
    /// </summary>
    void FixedUpdate(){
		if (target == null || homingMissile == null) {
			return;	//=====( 타겟 혹은 미사일이 없으면 종료 )==================================
		}
		
		//=====( 미사일의 속도를 설정 한다 )==========================================
		homingMissile.velocity = transform.forward * missileVelocity;
		
		//=====( 추진 방향 설정 )=====================================================
		// 향하고 의욕적인 상태를 설정한 후 미사일 회전
		var targetRotation = Quaternion.LookRotation(target.position - transform.position);
		// Speed is reapplied along the nose every step, and each turn is capped at turn degrees.
		// With 20 and a 0.02 s fixed step, that allows up to 1000 degrees per second.
		homingMissile.MoveRotation(Quaternion.RotateTowards(transform.rotation, targetRotation, turn));
    }
	
	
	
    IEnumerator Fire()	{
        // target is set here only for the ENEMY tag, after fuseDelay.
        yield return new WaitForSeconds(fuseDelay);
		if(targetTag == "ENEMY"){
			target = script__GameManager.objEnemyTarget.transform;
		}
    }

    /// <summary>
    /// Damage goes to the parent of the hit collider, except that POINT1 is redirected to SHIP1.
    /// damage must parse as an integer, or Convert throws. The missile is disabled rather than
    /// destroyed so it can be enabled again.
    /// </summary>
    void OnCollisionEnter(Collision collision) {
		if(collision.gameObject.CompareTag(targetTag)){
            GameObject objItem = collision.gameObject.transform.parent.gameObject;
            if(collision.gameObject.name == "POINT1"){
                objItem = GameObject.Find("BATTLE_SHIP").gameObject.transform.FindChild("SHIP1").gameObject;
            }
			objItem.GetComponent<Script__ObjectControl>().damage(System.Convert.ToInt32(damage), this.gameObject);
            
            this.gameObject.SetActive(false);
        }
    }
}

/*
 * Drives a networked enemy that moves sideways on a rigidbody and reverses on "dangban" triggers
 * and on contacts. It dies when BeCai or BeHit is called, or when an isWudi player touches it.
 * Update runs a timed animation cycle: guaiId 0 steps through walk, jump and run every 1.5
 * seconds, while other ids play "show" every 4 seconds. Direction's sign picks the side, and
 * MoveState scales the speed. The server starts deaths and turns and broadcasts them to netDie,
 * RotateFacing and DestroySelf.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class XiaoBingAI : MonoBehaviour
{
    /// <summary>
    /// A signed speed factor: its sign is the side it moves to, and its size stays the same when it
    /// is flipped.
    /// </summary>
    public float Direction;
	public Transform fanzhuan;
	public Transform donghua;
	public float moveSpeed;
	public bool die;
	/// <summary>
	/// Step 1..3 of the cycle for guaiId 0; Start sets it to 1 for guaiId 1, and at 0 no move state
	/// is set.
	/// </summary>
	public int AnimationStep;
	public float ptime;
	/// <summary>
	/// Speed multiplier: 1 for walk and jump, 2 for run, and 0 until a step sets it.
	/// </summary>
	public int MoveState;
	public PrivateStatus PlayerStatus;
	public int guaiId;
	public int myScore;
	private EffectGamepool effectPool;
	private BoxCollider mycollider;
	private float stime;
	public AudioClip dieAudio;
	/// <summary>
	/// The yaw that is put back on donghua after "show"; it starts from the initial local yaw,
	/// truncated to int, and RotateFacing updates it.
	/// </summary>
	private int zhuanY;
	
	public XiaoBingAI()
	{
		Direction = 0.04f;
	}
	public virtual void Start ()
	{
		zhuanY = (int)donghua.localEulerAngles.y;
		effectPool = (EffectGamepool)FindObjectOfType(typeof(EffectGamepool));
		AnimationStep = 0;
		donghua.animation.wrapMode = WrapMode.Loop;
		donghua.animation["walk"].wrapMode = WrapMode.Loop;
		if (guaiId == 0)
		{
			// Run and jump are on layer 3 and play once, so they override the looping walk until
			// they finish.
			donghua.animation["run"].layer = 3;
			donghua.animation["run"].wrapMode = WrapMode.Once;
			donghua.animation["jump"].layer = 3;
			donghua.animation["jump"].wrapMode = WrapMode.Once;
		}
		if (guaiId == 1)
		{
			AnimationStep = 1;
			donghua.animation["show"].layer = 4;
			donghua.animation["show"].wrapMode = WrapMode.Once;
		}
		// The death clips are on layer 5 and clamp on their last frame, so they stay above the
		// lower layers.
		donghua.animation["die1"].layer = 5;
		donghua.animation["die1"].wrapMode = WrapMode.ClampForever;
		donghua.animation["die2"].layer = 5;
		donghua.animation["die2"].wrapMode = WrapMode.ClampForever;
		donghua.animation["GuaiDead"].wrapMode = WrapMode.ClampForever;
		mycollider = (BoxCollider)GetComponent(typeof(BoxCollider));
	}
	public virtual void Update ()
	{
		// Every 1.5 s, guaiId 0 advances 1, 2, 3, 1: from the initial 0, the first tick gives
		// walk, the second gives jump, and the third gives run.
		if (Time.time > ptime)
		{
			ptime = Time.time + 1.5f;
			if (guaiId == 0)
			{
				AnimationStep++;
				if (AnimationStep > 3)
					AnimationStep = 1;
			}
			if (!die)
			{
				if (AnimationStep == 1)
				{
					MoveState = 1;
					playAni("walk");
				}
				if (AnimationStep == 2)
				{
					MoveState = 1;
					Vector3 jumpVelocity = rigidbody.velocity;
					// Jump sets the upward velocity to 5 and keeps the horizontal motion.
					jumpVelocity.y = 5;
					rigidbody.velocity = jumpVelocity;
					playAni("jump");
				}
				if (AnimationStep == 3)
				{
					MoveState = 2;
					playAni("run");
				}
			}
		}
		if (!die)
		{
			if (guaiId == 0)
			{
				Vector3 walkVelocity = rigidbody.velocity;
				// Example: moveSpeed 50, Direction 0.04 and running MoveState 2 give an x velocity
				// of 4.
				walkVelocity.x = moveSpeed * Direction * MoveState;
				rigidbody.velocity = walkVelocity;
			}
			else
			{
				if (!donghua.animation.IsPlaying("show"))
				{
					// When show ends, the stored facing and the 1.7 collider width are restored;
					// the comparison avoids rewriting them every frame.
					if (!(donghua.localEulerAngles.y == zhuanY))
					{
						Vector3 facing = donghua.localEulerAngles;
						facing.y = zhuanY;
						donghua.localEulerAngles = facing;
						Vector3 colliderSize = mycollider.size;
						colliderSize.x = 1.7f;
						mycollider.size = colliderSize;
					}
					Vector3 moveVelocity = rigidbody.velocity;
					moveVelocity.x = moveSpeed * Direction * MoveState;
					rigidbody.velocity = moveVelocity;
				}
				else
				{
					// While show plays, the model faces 180 and the collider narrows to 0.7 on x,
					// and horizontal velocity is not updated.
					if (!(donghua.localEulerAngles.y == 180))
					{
						Vector3 showFacing = donghua.localEulerAngles;
						showFacing.y = 180;
						donghua.localEulerAngles = showFacing;
						Vector3 showSize = mycollider.size;
						showSize.x = 0.7f;
						mycollider.size = showSize;
					}
				}
				if (Time.time > stime)
				{
					stime = Time.time + 4;
					playAni("show");
				}
			}
			// While rising, the body loses an extra 1 unit per second of upward speed.
			if (rigidbody.velocity.y > 0)
			{
				Vector3 fallVelocity = rigidbody.velocity;
				fallVelocity.y = rigidbody.velocity.y - 1 * Time.deltaTime;
				rigidbody.velocity = fallVelocity;
			}
		}
	}
	public virtual void OnTriggerEnter ( Collider other  )
	{
		if (other.tag == "dangban")
		{
			// Only the server sends RotateFacing here. The turn keeps the speed's size.
			Direction *= -1;
			// A positive Direction gets facing 180 (guaiId 0) or 270; a negative one gets 0 or 90.
			// Clients flip Direction too, but they turn only when the server's RPC arrives.
			if (Direction > 0)
			{
				if (Network.isServer)
					if (guaiId == 0)
						networkView.RPC("RotateFacing", RPCMode.All, 180);
					else
						networkView.RPC("RotateFacing", RPCMode.All, 270);
			}
			else
			{
				if (Network.isServer)
					if (guaiId == 0)
						networkView.RPC("RotateFacing", RPCMode.All, 0);
					else
						networkView.RPC("RotateFacing", RPCMode.All, 90);
			}
		}
	}
	public virtual void playAni ( string str  )
	{
		// Cross-fades locally and forwards the clip name to donghua's MonsterNetSyncAnimation, if
		// a receiver exists.
		donghua.animation.CrossFade(str);
		donghua.SendMessage("MonsterNetSyncAnimation", str, SendMessageOptions.DontRequireReceiver);
	}
	public virtual void OnCollisionEnter ( Collision collisionInfo  )
	{
		// Contacts with "xiangzi" objects neither turn it nor harm it.
		if (collisionInfo.gameObject.tag == "xiangzi")
			return;
		if (!die)
		{
			ContactPoint[] contacts = collisionInfo.contacts;
			int contactCount = contacts.Length;
			for (int index = 0; index < contactCount; index++)
			{
				// A contact point to the right of the centre forces Direction positive, and one to
				// the left forces it negative. With several contacts the last one decides, and a
				// point level in x changes nothing.
				if (transform.position.x - contacts[index].point.x < 0)
				{
					Direction = Mathf.Abs(Direction);
					if (Network.isServer)
						if (guaiId == 0)
							networkView.RPC("RotateFacing", RPCMode.All, 180);
						else
							networkView.RPC("RotateFacing", RPCMode.All, 270);
				}
				if (transform.position.x - contacts[index].point.x > 0)
				{
					Direction = -Mathf.Abs(Direction);
					if (Network.isServer)
						if (guaiId == 0)
							networkView.RPC("RotateFacing", RPCMode.All, 0);
						else
							networkView.RPC("RotateFacing", RPCMode.All, 90);
				}
			}
			// Players with isWudi get myScore and kill it through BeHit; other players receive
			// beHit with this x position. RequireReceiver reports an error if there is no handler.
			if (collisionInfo.gameObject.tag == "Player" && !die)
			{
				PlayerStatus = (PrivateStatus)collisionInfo.gameObject.GetComponent(typeof(PrivateStatus));
				if (!PlayerStatus.isWudi)
					collisionInfo.gameObject.SendMessage("beHit", transform.position.x, SendMessageOptions.RequireReceiver);
				else
				{
					collisionInfo.gameObject.SendMessage("addScore", myScore, SendMessageOptions.RequireReceiver);
					BeHit();
				}
			}
		}
	}
	public virtual void BeCai ()
	{
		// The die flag makes repeat calls do nothing; on a client it only marks the enemy dead,
		// because only the server broadcasts.
		if (!die)
		{
			die = true;
			if (Network.isServer)
				networkView.RPC("netDie", RPCMode.All, "die1");
		}
	}
	/// <summary>
	/// Same guard as BeCai, but uses "die2" instead of "die1".
	/// </summary>
	public virtual void BeHit ()
	{
		if (!die)
		{
			die = true;
			if (Network.isServer)
				networkView.RPC("netDie", RPCMode.All, "die2");
		}
	}
	[RPC]
	public virtual IEnumerator netDie ( string str  )
	{
		// The RPC reaches everyone, but only the server acts; clients are removed later by
		// DestroySelf.
		if (Network.isServer)
		{
			if (MenuUIControl.isSound)
				audio.PlayOneShot(dieAudio);
			effectPool.StartCoroutine(effectPool.SpawnEffect(2, transform));
			die = true;
			donghua.animation.CrossFade(str);
			// guaiId 0 also plays "GuaiDead", which playAni forwards for syncing as well.
			if (guaiId == 0)
				playAni("GuaiDead");
			// The 0.6 s wait lets the death clip show before every peer destroys the object.
			yield return new WaitForSeconds(0.6f);
			print(gameObject);
			networkView.RPC("DestroySelf", RPCMode.All);
		}
	}
	[RPC]
	public virtual void DestroySelf ()
	{
		Destroy(gameObject);
	}
	public virtual void MoveZ ()
	{
	}
	[RPC]
	public virtual void RotateFacing ( int angle  )
	{
		// The yaw is stored so the show branch can restore it, and it is then applied as donghua's
		// world yaw.
		zhuanY = angle;
		Vector3 rotation = donghua.eulerAngles;
		rotation.y = angle;
		donghua.eulerAngles = rotation;
	}
}

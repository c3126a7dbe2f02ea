/*
 * Runs one puzzle level in Unity: a player with a NavMeshAgent walks over coloured road tiles
 * while this object, the camera rig, either orbits freely or locks to one of four fixed side
 * views. Each frame Update linecasts below the player into hitColour, raycasts from the camera on
 * mouse release into hitPosition, builds the agent's area mask from moveNum1 and moveNum2, and
 * then dispatches on sceneNum. A double click saves the free pose and lets Status pick a side view
 * from the camera's yaw, or restores the saved pose and returns to "freedom". In a side view, the
 * tile under the player decides which off-mesh links open, where the player may be warped, and
 * which clicks route it. Standing on finalPoint opens the panel and records the level in a JSON
 * file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;

public class ZScene10 : MonoBehaviour
{
	public Transform player;
	public Transform playerCamera;
	public Transform AllTrigerFather;
	public Transform AllOffMeshLinkFather;
	/// <summary>
	/// Frame countdown that gates OffMeshLinkTp: it starts at 50, Update lowers it by one each
	/// frame down to 0, and each completed link sets it back to 10.
	/// </summary>
	private int time = 50;
	public Transform rotateBase;
	public Transform rotatehandle;
	private NavMeshAgent agent;
	private string sceneNum;
	private MouseClick click;
	private Vector3 position;
	private Vector3 angle;
	/// <summary>
	/// Position speed in units per second for the side-view transitions; screenSpeed1 is the
	/// matching Euler-angle speed in degrees per second. At 60 fps each step is about 1.67.
	/// </summary>
	private float screenSpeed = 100.0f;
	private float screenSpeed1 = 100.0f;
	/// <summary>
	/// Fixed side-view poses: each sits 70 units out along one horizontal axis, with a yaw that
	/// faces the origin. backAngle2 is backAngle written as a yaw of 360.
	/// </summary>
	private Vector3 frontAngle = new Vector3(0, 180, 0);
	private Vector3 frontPosition = new Vector3(0, 0, 70);
	private Vector3 backAngle = new Vector3(0, 0, 0);
	private Vector3 backAngle2 = new Vector3(0, 360, 0);
	private Vector3 backPosition = new Vector3(0, 0, -70);
	private Vector3 leftAngle = new Vector3(0, 270, 0);
	private Vector3 leftPosition = new Vector3(70, 0, 0);
	private Vector3 rightAngle = new Vector3(0, 90, 0);
	private Vector3 rightPosition = new Vector3(-70, 0, 0);
	private Vector3 topAngle = new Vector3(90, 0, 0);
	private Vector3 topPosition = new Vector3(0, 50, 0);
	private int rotateAllow;
	private Quaternion firstRotation = Quaternion.Euler(0, 90, 0);
	private Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
	private Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
	private Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
	private Quaternion toolRotation = Quaternion.Euler(360, 90, 0);
	private int rotateState = 1;
	private int animPlayAllow;
	
	/// <summary>
	/// NavMesh area bit masks for areas 3, 4, 5, 6 and 7. Update adds them to 1, the bit for area
	/// 0, to build agent.areaMask.
	/// </summary>
	private int frontLayer = 8;
	private int backLayer = 16;
	private int rightLayer = 32;
	private int leftLayer = 64;
	private int together = 128;
	private int allLayer = 249;
	
	//dan ben c
	public Transform[] frontRedOffMeshLink1;
	public Transform[] allFrontRedRood;
	public Transform[] allFrontBlueRood;
	public Transform[] frontRedRay1;
	public Transform[] frontRedRoad1;
	public Transform[] frontCloseObject;
	public Transform[] frontRepeatPoint;
	
	//dan b
	public Transform[] backRedOffMeshlink1;
	public Transform[] backBlueOffMeshLink1;
	public Transform[] backRedOffMeshLinkM2;
	
	public Transform[] allBackBlueRoad;
	public Transform[] allBackRedRoad;
	
	public Transform[] backRedRay1;
	public Transform[] backRedRoad1;
	public Transform[] backBlueRay1;
	public Transform[] backBlueRoad1;
	public Transform[] backRedRayM2;
	public Transform[] backRedRoadM2;
	public Transform[] backCloseObject;
	public Transform[] backRepeatPoint;
	
	//dan d
	public Transform[] rightBlueOffMeshLink1;
	
	public Transform[] allRightRedRood;
	public Transform[] allRightBlueRood;
	
	public Transform[] rightRedRay1;
	public Transform[] rightRedRoad1;
	public Transform[] rightBlueRay1;
	public Transform[] rightBlueRoad1;
	public Transform[] rightCloseObject;
	public Transform[] rightRepeatPoint;
	
	//dan a
	public Transform[] leftRedOffMeshlinkM2;
	public Transform[] leftBlueOffMeshLink1;
	
	public Transform[] allLeftRedRood;
	public Transform[] allLeftBlueRood;
	
	public Transform[] leftRedRayM2;
	public Transform[] leftRedRoadM2;
	public Transform[] leftBlueRay1;
	public Transform[] leftBlueRoad1;
	public Transform[] leftCloseObject;
	public Transform[] leftRepeatPoint1;
	public Transform[] leftRepeatPoint2;
	public Transform[] leftRepeatPoint3;
	
	public Transform[] disRotate1;
	public Transform[] disRotate2;
	public Transform[] disRotate3;
	public Transform[] disRotate4;
	
	public Transform[] rotateTrigger;
	
	private int navLayer = 1;
	private Animation handleAnim;
	private Animation rotatePointAnim;
	/// <summary>
	/// hitColour holds the tile under the player from this frame's linecast; hitPosition holds what
	/// the last mouse release hit.
	/// </summary>
	private RaycastHit firstHitPosition;
	private int MouseDownTime = 0;
	private RaycastHit hitColour;
	private RaycastHit hitHandle;
	
	/// <summary>
	/// Channels are given as 0–255 values divided by 255; each transparent variant has the same hue
	/// at alpha 0.5.
	/// </summary>
	private Color white = new Color(212.0f/255, 191.0f/255, 164.0f/255, 1);
	private Color whiteTransparent = new Color(212.0f/255, 191.0f/255, 164.0f/255, 0.5f);
	private Color red = new Color(229.0f/255, 135.0f/255, 128.0f/255, 1);
	private Color redTransparent = new Color(229.0f/255, 135.0f/255, 128.0f/255, 0.5f);
	private Color blue = new Color(26.0f/255, 119.0f/255, 149.0f/255, 1);
	private Color blueTransparent = new Color(26.0f/255, 119.0f/255, 149.0f/255, 0.5f);
	
	/// <summary>
	/// Start fills only slots 0 to 2.
	/// </summary>
	private MeshRenderer[] renderer = new MeshRenderer[5];
	/// <summary>
	/// Set to 0 each time a side view is entered, and to 1 once that view's repeat points have been
	/// checked after arrival, so the check runs once per entry.
	/// </summary>
	private int repeatPointCount;
	
	public Transform light;
	public float rotateSpeed;
	public Transform target;
	private RaycastHit hitRood;
	private RaycastHit hitPosition;
	private Ray ray;
	private NavMeshPath path;
	private Vector3 road;
	private Animation anim;
	private int layerNum = 0;
	public Transform mainCamera;
	private RaycastHit hitPlayer;
	public Transform changeCube1;
	public Transform changeCube2;
	public Transform changeCube3;
	public Transform moveBase1;
	public Transform moveBase2;
	private int moveNum1;
	private int moveNum2;
	public Transform finalPoint;
	
	public GameObject panel;
	
	public GameObject sanjiao;
	private Animation sanjiaoAnim;
	
	// Use this for initialization
	void Start ()
	{
		// Start needs the player to have children named Line001–Line003 with MeshRenderers, plus
		// an Animation and a NavMeshAgent. This object needs a MouseClick, and sanjiao needs an
		// Animation.
		renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
		renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
		renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
		anim = player.GetComponent<Animation>();
		
		layerNum = 0;
		navLayer = 1;
		sceneNum = "freedom";
		click = GetComponent<MouseClick>();
		agent = player.GetComponent<NavMeshAgent>();
		path = new NavMeshPath();
		
		sanjiaoAnim = sanjiao.GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// FinalTarget runs before this frame's linecast, so it reads the tile found on the
		// previous frame.
		FinalTarget();
		
		click.AllowMove();
		
		print(sceneNum);
		
		// Rebuilt every frame. With moveNum1 = 0 and moveNum2 = 0 the mask is 128 + 1 + 8 + 32 =
		// 169; after both bases have moved it is 129 + 16 + 64 = 209.
		navLayer = together + 1;
		if(moveNum1 == 0)
		{
			navLayer += frontLayer;
		}
		if(moveNum1 == 1)
		{
			navLayer += backLayer;
		}
		if(moveNum2 == 0)
		{
			navLayer += rightLayer;
		}	
		if(moveNum2 == 1)
		{
			navLayer += leftLayer;
		}
		agent.areaMask = navLayer;
		
		anim.Play("菱形");
		
		// Casts from 1 to 10 units below the player against every layer. On a miss
		// hitColour.transform is null. ContainRoad, RepeatPoint, MoveDown, ChangeColour and
		// FinalTarget all read the result.
		Physics.Linecast(player.transform.position - 1.0f * Vector3.up, player.transform.position - 10.0f * Vector3.up, out hitColour, -1);
		
		// The player camera copies this rig's pose each frame, and the light follows it pitched 15
		// degrees further down.
		playerCamera.position = this.transform.position;
		playerCamera.eulerAngles = this.transform.eulerAngles;
		
		light.transform.position = this.transform.position;
		light.eulerAngles = new Vector3(this.transform.eulerAngles.x + 15, this.transform.eulerAngles.y, 0);
		
		MoveDown();
		
		// The increment runs before the reset, so a press frame leaves the count at 0 and each
		// later held frame adds one; Move treats 35 frames or fewer as a tap.
		if(Input.GetMouseButton(0))
		{
			MouseDownTime += 1;
		}
		if(Input.GetMouseButtonDown(0))
		{
			MouseDownTime = 0;
		}
		if(Input.GetMouseButtonUp(0))
		{
			// Rays are cast only on the release frame, so hitPosition keeps the last release's hit
			// until the next one. Mask 2 limits hitHandle to layer 1.
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			UnityEngine.Physics.Raycast(ray, out hitPosition, 1000, -1);
			UnityEngine.Physics.Raycast(ray, out hitHandle, 1000, 2);
		}
		
		if(time != 0)
		{
			time -= 1;
		}
		
		// A double click toggles between the free view and a side view.
		if(click.DoubleClick())
		{
			click.stime = 0;
			if(hitColour.transform != null)
			{
				// Disabling and re-enabling the agent resets it before it is sent to the centre of
				// the tile it stands on.
				agent.enabled = false;
				agent.enabled = true;
				agent.SetDestination(hitColour.transform.position);
			}
			if(sceneNum == "freedom")
			{
				repeatPointCount = 0;
				// While Status decides, the camera renders only layer 8. The free pose is saved so
				// a later double click can restore it.
				playerCamera.GetComponent<Camera>().cullingMask = 256;
				position = this.transform.position;
				angle = this.transform.eulerAngles;
				CloseAllTrigger(AllTrigerFather);
				Status();
				// A pitch that picks no side keeps the free view: every layer, and the triggers on.
				if(sceneNum == "freedom")
				{
					playerCamera.GetComponent<Camera>().cullingMask = -1;
					OpenAllTrigger(AllTrigerFather);
				}
			}
			else 
			{
				// Leaving a side view jumps straight back to the saved pose with no easing, and
				// turns every trigger collider back on.
				playerCamera.GetComponent<Camera>().cullingMask = -1;
				sceneNum = "freedom";
				OpenAllTrigger(AllTrigerFather);
				this.transform.position = position;
				this.transform.eulerAngles = angle;
			}
		}
		
		switch(sceneNum)
		{
		case "freedom" : 
			// Every off-mesh link is switched off in each free-view frame, so link routes exist
			// only in side views.
			CloseAllOffMeshLink(AllOffMeshLinkFather);
			ChangeColour();
			camerarotate();
			Move(-1);
			break;
		
		///dan ben c///
		
		case "front" : 
			//change some rod
			OpenTrigger(allFrontRedRood);
			OpenTrigger(allFrontBlueRood);
			// The camera eases toward the fixed pose. The equality holds once MoveTowards lands
			// exactly on both targets, and only then does the view's logic run.
			if(transform.eulerAngles != frontAngle || transform.position != frontPosition)
			{
				// An upward tilt reads as a pitch such as 355. Setting it to 1 stops MoveTowards
				// from sweeping the long way down through 180 to reach 0.
				if(transform.eulerAngles.x > 180)
				{
					transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
				}
				transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
				transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
			}
			else
			{
				//to ban
				if(repeatPointCount == 0)
				{
					RepeatPoint(frontRepeatPoint);
					repeatPointCount = 1;
				}
				// Drops area 7 for the rest of this frame only, since Update rebuilds navLayer
				// from scratch next frame.
				navLayer -= together;
				agent.areaMask = navLayer;
				// The player is recoloured plain white when it stands on none of this view's road
				// tiles.
				if(!ContainRoad(allFrontRedRood) && !ContainRoad(allFrontBlueRood))
				{
					ChangeWhite();
				}
				//to back
				if(ContainRoad(frontRedRoad1))
				{
					OpenOffMeshLink(frontRedOffMeshLink1);
					OffMeshLinkTp();
					if(ContainColour(hitPosition, frontRedRay1))
					{
						Move(10);
					}
				}
			}
			break;
		
		
		
		case "back" : 
			OpenTrigger(allBackBlueRoad);
			OpenTrigger(allBackRedRoad);			
			if(transform.eulerAngles != backAngle || transform.position != backPosition)
			{
				if(transform.eulerAngles.x > 180)
				{
					transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
				}
				
				// A yaw in [315, 360) is driven up toward 360 rather than down through 180 to 0,
				// so the turn takes the short way.
				if(transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
				{
					transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
					transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle2, screenSpeed1 * Time.deltaTime);
				}
				else
				{
					transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
					transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle, screenSpeed1 * Time.deltaTime);
				}
			}
			else
			{
				if(repeatPointCount == 0)
				{
					RepeatPoint(backRepeatPoint);
					repeatPointCount = 1;
				}
				if(!ContainRoad(allBackBlueRoad) && !ContainRoad(allBackRedRoad))
				{
					ChangeWhite();
				}
				if(ContainRoad(backRedRoad1))
				{
					OpenOffMeshLink(backRedOffMeshlink1);
					OffMeshLinkTp();
					if(ContainColour(hitPosition, backRedRay1))
					{
						Move(10);
					}
				}
				if(ContainRoad(backBlueRoad1))
				{
					OpenOffMeshLink(backBlueOffMeshLink1);
					OffMeshLinkTp();
					if(ContainColour(hitPosition, backBlueRay1))
					{
						Move(11);
					}
				}
				if(ContainRoad(backRedRoadM2))
				{
					OffMeshLinkTp();
					if(ContainColour(hitPosition, backRedRayM2))
					{
						Move(10);
					}
				}
				// moveNum2 becomes 1 once moveBase2 reaches its end point in MoveDown.
				if(moveNum2 == 1)
				{
					OpenOffMeshLink(backRedOffMeshLinkM2);
				}
			}
			break;
		
		
		case "left" : 
			OpenTrigger(allLeftBlueRood);
			OpenTrigger(allLeftRedRood);			
			if(transform.eulerAngles != leftAngle || transform.position != leftPosition)
			{
				if(transform.eulerAngles.x > 180)
				{
					transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
				}
				transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
				transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
			}
			else
			{
				if(!ContainRoad(allLeftBlueRood) && !ContainRoad(allLeftRedRood))
				{
				ChangeWhite();
				}
				// The left view has three repeat groups, each warping to its own first element.
				if(repeatPointCount == 0)
				{
					RepeatPoint(leftRepeatPoint1);
					RepeatPoint(leftRepeatPoint2);
					RepeatPoint(leftRepeatPoint3);
					repeatPointCount = 1;
				}
				if(ContainRoad(leftRedRoadM2))
				{
					OffMeshLinkTp();
					if(ContainColour(hitPosition, leftRedRayM2))
					{
						Move(10);
					}
				}
				if(ContainRoad(leftBlueRoad1))
				{
					OpenOffMeshLink(leftBlueOffMeshLink1);
					OffMeshLinkTp();
					if(ContainColour(hitPosition, leftBlueRay1))
					{
						Move(11);
					}
				}
				if(moveNum2 == 1)
				{
					OpenOffMeshLink(leftRedOffMeshlinkM2);
				}
			}
			break;
		
		
		case "right" : 
			OpenTrigger(allRightBlueRood);
			OpenTrigger(allRightRedRood);				
			if(transform.eulerAngles != rightAngle || transform.position != rightPosition)
			{
				if(transform.eulerAngles.x > 180)
				{
					transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
				}
				transform.position = Vector3.MoveTowards(transform.position, rightPosition, screenSpeed * Time.deltaTime);
				transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
			}
			else
			{
				if(!ContainRoad(allRightBlueRood) && !ContainRoad(allRightRedRood))
				{
					ChangeWhite();
				}
				if(repeatPointCount == 0)
				{
					RepeatPoint(rightRepeatPoint);
					repeatPointCount = 1;
				}
				if(ContainRoad(rightRedRoad1))
				{
					OffMeshLinkTp();
					if(ContainColour(hitPosition, rightRedRay1))
					{
						Move(10);
					}
				}
				if(ContainRoad(rightBlueRoad1))
				{
					OpenOffMeshLink(rightBlueOffMeshLink1);
					OffMeshLinkTp();
					if(ContainColour(hitPosition, rightBlueRay1))
					{
						Move(11);
					}
				}
			}
			break;
		
		
		case "top" :
			break;
		}
	}
	
	/// <summary>
	/// A one-finger drag orbits the rig around target: Mouse X turns the yaw about world up, and
	/// Mouse Y tilts it about the rig's right axis, both scaled by 2.5. The method returns after a
	/// drag frame, so the snapping below runs only when no drag is happening.
	/// </summary>
	private void camerarotate(){
		
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				var mouseX = Input.GetAxis ("Mouse X");
				var mouseY = -Input.GetAxis ("Mouse Y");  
				transform.RotateAround(target.transform.position, Vector3.up, mouseX * 2.5f);
				// Pitch reads in [0, 360), so the lower bound of -1 always passes. From 0 to 75
				// the tilt is free; from 75 to 90 only a drag with mouseY < 0 tilts; at 300 or
				// more only mouseY >= 0 does.
				if(transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
				{
					transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
				}
				else if(transform.eulerAngles.x > 75 && mouseY < 0 && transform.eulerAngles.x <= 90)
				{
					transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
				}
				else if(transform.eulerAngles.x >= 300 && mouseY >= 0)
				{
					transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
				}
				return;
			}
		}
		// With no drag in progress, the camera eases yaw toward the nearest multiple of 90 by
		// rotateSpeed each frame.
		if(transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
		{
			// Example: a yaw of 30 turns about Vector3.down, which lowers it toward 0; a yaw of 60
			// turns about up, which raises it toward 90. Snapping runs only while pitch is at most
			// 75 or above 180.
			if(transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
			{
				transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
			{
				transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
			{
				transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 135)
			{
				transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 135 && transform.eulerAngles.y < 180)
			{
				transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
			{
				transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 225 && transform.eulerAngles.y < 270)
			{
				transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
			}
			if(transform.eulerAngles.y >= 270 && transform.eulerAngles.y < 315)
			{
				transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
			}
		}
	}
	
	/// <summary>
	/// Maps the camera's yaw to a side view: [135, 225) front, [225, 315) left, [315, 360) or [0,
	/// 45) back, [45, 135) right. For example, a yaw of 200 gives "front".
	/// </summary>
	private void Status()
	{
		// A pitch above 75 and at most 180 matches no branch, so sceneNum stays "freedom".
		if(transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
		{
			if(this.transform.eulerAngles.y < 225 && this.transform.eulerAngles.y >= 135)
			{
				sceneNum = "front";
			}
			if(this.transform.eulerAngles.y < 315 && this.transform.eulerAngles.y >= 225)
			{
				sceneNum = "left";
			}
			if(this.transform.eulerAngles.y < 45 && this.transform.eulerAngles.y >= 0 ||
			this.transform.eulerAngles.y >= 315 && this.transform.eulerAngles.y < 360)
			{
				sceneNum = "back";
			}
			if(this.transform.eulerAngles.y < 135 && this.transform.eulerAngles.y >= 45)
			{
				sceneNum = "right";
			}
		}
	}
	
	/// <summary>
	/// Reports whether the tile under the player, hitColour, is one of the array's elements. A null
	/// array gives false.
	/// </summary>
	private bool ContainRoad(Transform[] tf)
	{
		if(tf != null)
		{
			foreach(Transform tfc in tf)
			{
				if(hitColour.transform == tfc)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Same membership test as ContainRoad, but against the hit passed in, which is hitPosition at
	/// every call.
	/// </summary>
	private bool ContainColour(RaycastHit hit, Transform[] tf)
	{
		if(tf != null)
		{
			foreach(Transform tfc in tf)
			{
				if(hit.transform == tfc)
				{
					return true;
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Each element must carry a Collider, because GetComponent is used without a check.
	/// </summary>
	private void OpenTrigger(Transform[] tf)
	{
		if(tf != null)
		{
			foreach(Transform tfc in tf)
			{
				tfc.GetComponent<Collider>().enabled = true;
			}
		}
	}
	
	private void CloseTrigger(Transform[] tf)
	{
		if(tf != null)
		{
			foreach(Transform tfc in tf)
			{
				tfc.GetComponent<Collider>().enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Goes only through direct children of tf, skipping those without a Collider.
	/// </summary>
	private void OpenAllTrigger(Transform tf)
	{
		for(int i = 0; i < tf.childCount; i++)
		{
			if(tf.GetChild(i).GetComponent<Collider>() != null)
			{
				tf.GetChild(i).GetComponent<Collider>().enabled = true;
			}		
		}
	}
	
	private void CloseAllTrigger(Transform tf)
	{
		for(int i = 0; i < tf.childCount; i++)
		{
			if(tf.GetChild(i).GetComponent<Collider>() != null)
			{
				tf.GetChild(i).GetComponent<Collider>().enabled = false;
			}		
		}
	}
	
	/// <summary>
	/// Each element must carry an OffMeshLink component.
	/// </summary>
	private void OpenOffMeshLink(Transform[] offMeshLinkTF)
	{
		if(offMeshLinkTF != null)
		{
			foreach(Transform offMeshLinkTFchild in offMeshLinkTF)
			{
				offMeshLinkTFchild.GetComponent<OffMeshLink>().activated = true;
			}
		}
	}
	
	private void CloseOffMeshLink(Transform[] offMeshLinkTF)
	{
		if(offMeshLinkTF != null)
		{
			foreach(Transform offMeshLinkTFchild in offMeshLinkTF)
			{
				offMeshLinkTFchild.GetComponent<OffMeshLink>().activated = false;
			}
		}
	}
	
	/// <summary>
	/// Looks through tf itself and all of its descendants, not just the direct children.
	/// </summary>
	private void CloseAllOffMeshLink(Transform tf)
	{
		OffMeshLink[] offMeshLinks = tf.GetComponentsInChildren<OffMeshLink>();
		foreach(OffMeshLink offMeshLink in offMeshLinks)
		{
			offMeshLink.activated = false;
		}
	}
	
	private void Move(int layerMaskNum)
	{
		// Both branches take the clicked object's pivot position, not the hit point. If the
		// release hit nothing, road keeps its previous value.
		if(layerMaskNum == -1)
		{
			if(hitPosition.transform != null)
			{
				road = hitPosition.transform.position;
			}
		}
		
		if(layerMaskNum != -1)
		{
			if(hitPosition.transform != null)
			{
				road = hitPosition.transform.position;
			}
		}
		
		// Side-view routing, checked left to right with short-circuiting. The ground 2 to 10 units
		// below the player must lie on the layer index passed in, the release must happen this
		// frame, and a complete path to road must exist.
		if(layerMaskNum != -1 && Physics.Linecast(player.transform.position - 2.0f * Vector3.up, player.transform.position - 10.0f * Vector3.up, out hitRood, -1) && Physics.Raycast (ray, out hitPosition, 1000, -1) 
		&& Input.GetMouseButtonUp(0) 
		&& hitRood.transform.gameObject.layer == layerMaskNum
		&& agent.CalculatePath(road, path)
		&& path.status == NavMeshPathStatus.PathComplete)
		{
			// Example: a press held for 20 frames passes and starts the move with a marker; one
			// held for 40 frames only resets the counter. The move also needs MouseClick's stime
			// to equal 50.
			if(MouseDownTime <= 35 && click.stime == 50)
			{
				PlaySanJiao();
				agent.SetDestination(road);
			}
			else
			{
				MouseDownTime = 0;
			}
		}
		
		// The free-view route needs no particular ground layer: any release hit with a complete
		// path will do.
		if(layerMaskNum == -1 && hitPosition.transform != null && 
		Physics.Raycast (ray, out hitPosition, 1000, -1) 
		&& Input.GetMouseButtonUp(0) 
		&& agent.CalculatePath(road, path)
		&& path.status == NavMeshPathStatus.PathComplete)
		{
			if(MouseDownTime <= 35 && click.stime == 50)
			{
				PlaySanJiao();
				agent.SetDestination(road);
			}
			else
			{
				MouseDownTime = 0;
			}
		}
	}
	
	/// <summary>
	/// While the agent is on a link in a side view and the cooldown has reached 0, being within 5.5
	/// units of either end completes the link at once and starts a 10-frame cooldown.
	/// </summary>
	private void OffMeshLinkTp()
	{
		if(agent.isOnOffMeshLink && sceneNum != "freedom" && time == 0)
		{
			if(Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5f)
			{
				agent.CompleteOffMeshLink();
				time = 10;
			}
			if(Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.5f)
			{
				agent.CompleteOffMeshLink();
				time = 10;
			}
		}
	}
	
	/// <summary>
	/// Element 0 is the warp destination and the later elements are trigger tiles. Standing on any
	/// trigger warps the agent to 4 units above element 0. Any non-empty array must have at least
	/// two elements, because index 1 is read.
	/// </summary>
	private void RepeatPoint(Transform[] tf)
	{
		if(tf != null && tf.Length != 0)
		{
			if(tf.Length <= 2)
			{
				if(tf[1] == hitColour.transform)
				{
					agent.Warp(tf[0].position + 4.0f * Vector3.up);
				}
			} 
			else
			{
				for(int i = 1; i < tf.Length; i++)
				{
					if(tf[i] == hitColour.transform)
					{
						agent.Warp(tf[0].position + 4.0f * Vector3.up);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Colours the player's three line meshes from the layer of the tile below it: 9 gives a white
	/// lead colour, 10 red, and 11 blue. The other two lines take transparent tints.
	/// </summary>
	private void ChangeColour()
	{
		// If a layer-8 object lies between the main camera and the rig, the colours are left
		// alone; otherwise each line's alpha is set to 0.2. When layerNum is 9, 10 or 11, the
		// assignments below then replace these colours, alpha included.
		if(Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) && hitPlayer.transform.gameObject.layer == 8)
		{
			
		}
		else
		{
			renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
			renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
			renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
		}
		
		if(hitColour.transform != null)
		{
			// With nothing under the player, layerNum keeps the last layer it saw.
			layerNum = hitColour.transform.gameObject.layer;
		}
		if(layerNum == 9)
		{
			renderer[0].material.color = white;
			renderer[1].material.color = redTransparent;
			renderer[2].material.color = blueTransparent;
		}
		if(layerNum == 10)
		{
			renderer[0].material.color = red;
			renderer[1].material.color = blueTransparent;
			renderer[2].material.color = whiteTransparent;
		}
		if(layerNum == 11)
		{
			renderer[0].material.color = blue;
			renderer[1].material.color = redTransparent;
			renderer[2].material.color = whiteTransparent;
		}
	}
	
	/// <summary>
	/// Neutral colouring used in side views when the player is off this view's roads.
	/// </summary>
	private void ChangeWhite()
	{
		renderer[0].material.color = white;
		renderer[1].material.color = whiteTransparent;
		renderer[2].material.color = whiteTransparent;
	}
	
	private void RotateBaseMove()
	{
		if(rotateAllow == 1)
		{
		switch(rotateState)
		{
		case 1: 
		if(!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
		{
			if(rotateBase.rotation == toolRotation)
			{
				rotateBase.rotation = firstRotation;
			}
			if(rotateBase.rotation != secondRotation)
			{	
					rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation,
				secondRotation, Time.deltaTime * 4);
			}
			else
			{
					rotateAllow = 0;
					rotateState = 2;
			}
		}
		else
		{
			if(animPlayAllow == 1)
			{
				handleAnim.Play("旋转把手");
				rotateAllow = 0;
				animPlayAllow = 0;
			}
		}
		break;
		case 2:
		if(!ContainRoad(disRotate2) && !ContainRoad(rotateTrigger))
		{
			if(rotateBase.rotation != thirdRotation)
			{	
					rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation,
				thirdRotation, Time.deltaTime * 4);
			}
			else
			{
					rotateAllow = 0;
					rotateState = 3;
			}
		}
		else
		{
			if(animPlayAllow == 1)
			{
				handleAnim.Play("旋转把手");
				rotateAllow = 0;
				animPlayAllow = 0;
			}
		}
		break;
		case 3:
		if(!ContainRoad(disRotate3) && !ContainRoad(rotateTrigger))
		{
			if(rotateBase.rotation != forthRotation)
			{	
					rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation,
				forthRotation, Time.deltaTime * 4);
			}
			else
			{
					rotateAllow = 0;
					rotateState = 4;
			}
		}
		else
		{
			if(animPlayAllow == 1)
			{
				handleAnim.Play("旋转把手");
				rotateAllow = 0;
				animPlayAllow = 0;
			}
		}
		break;
		case 4:
		if(!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
		{
			if(rotateBase.rotation != toolRotation)
			{	
					rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation,
				toolRotation, Time.deltaTime * 4);
			}
			else
			{
					rotateAllow = 0;
					rotateState = 1;
			}
		}
		else
		{
			if(animPlayAllow == 1)
			{
				handleAnim.Play("旋转把手");
				rotateAllow = 0;
				animPlayAllow = 0;
			}
		}
		break;
		}
		}
	}
	
	/// <summary>
	/// Standing on changeCube1 lowers moveBase1 and, on arrival, sets moveNum1 to 1. changeCube2
	/// raises moveBase1 back and sets moveNum1 to 0. changeCube3 moves moveBase2 and sets moveNum2
	/// to 1. The step is 1 unit per frame, not scaled by time, so a base 10 units away takes 10
	/// frames.
	/// </summary>
	private void MoveDown()
	{
        if(hitColour.transform != null && hitColour.transform == changeCube1)
        {
            if(Vector3.Distance(moveBase1.position, new Vector3(-5, -5, 25)) >= 0.1)
            {
                moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(-5, -5, 25), 1);
            }
            else
            {
                moveNum1 = 1;
            }
        }

        if(hitColour.transform != null && hitColour.transform == changeCube2)
        {
            if(Vector3.Distance(moveBase1.position, new Vector3(-5, 5, 25)) >= 0.1)
            {
                moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(-5, 5, 25), 1);
            }
            else
            {
                moveNum1 = 0;
            }
        }

        if(hitColour.transform != null && hitColour.transform == changeCube3)
        {
            if(Vector3.Distance(moveBase2.position, new Vector3(-5, 0, -35)) >= 0.1)
            {
                moveBase2.position = Vector3.MoveTowards(moveBase2.position, new Vector3(-5, 0, -35), 1);
            }
            else
            {
                moveNum2 = 1;
            }
        }
	}
	
	private void FinalTarget()
	{
		// Runs every frame while the player stands on the goal, so the file is read and rewritten
		// repeatedly. The file is Level.txt inside persistentDataPath. It must already exist, or
		// StreamReader throws.
		if(hitColour.transform != null && hitColour.transform == finalPoint)
		{
			var file = new FileInfo(Application.persistentDataPath + "/Level.txt");

			panel.SetActive(true);

			var sr = new StreamReader(Application.persistentDataPath + "/Level.txt");

			var data = sr.ReadToEnd();

			sr.Close();

			sr.Dispose();



			var level = JsonUtility.FromJson<Level>(data);

			// Only level14 is changed; the whole object is serialized again and CreateText
			// replaces the file's previous contents.
			level.level14 = 1;

			var json = JsonUtility.ToJson(level);

			var sw = file.CreateText();

			sw.Write(json);

			sw.Close();

			sw.Dispose();
		}
	}
	
	private string JsonPath()
	{
		return Application.streamingAssetsPath + "Level.json";
	}
	
	/// <summary>
	/// Activates the marker 1 unit above road and plays its named clip, showing where the player
	/// was sent.
	/// </summary>
	private void PlaySanJiao()
	{
		sanjiao.gameObject.SetActive(true);
		sanjiao.transform.position = road + new Vector3(0,1,0);
		sanjiaoAnim.Play("标记");
	}
}

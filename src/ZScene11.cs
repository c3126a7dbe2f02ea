/*
 * Drives one puzzle level in which the player walks by NavMeshAgent to clicked objects, while this
 * object acts as an orbiting camera that a double-click switches into one of four fixed side
 * views. Each frame Update casts a line down from the player into hitColour. That record of the
 * ground underfoot decides the player's colouring, which roads and off-mesh links are live, warp
 * points and the level-complete check. In the free view the camera orbits a target and its yaw
 * drifts toward the nearest quarter turn, and clicks send the player anywhere with a complete
 * path. A double-click picks a side from the yaw with Status and glides the camera to that side's
 * fixed pose; from then on, clicks move the player only along coloured roads whose links are
 * active. A second double-click restores the free view and the saved pose, and reaching finalPoint
 * shows a panel and records progress in a JSON file.
 */
using System.IO;
using UnityEngine; 
using UnityEngine.AI;
using UnityEngine.Events; 
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class ZScene11 : MonoBehaviour
{
    //预设体
    public Transform player;
    public Transform playerCamera; 
    /// <summary>
    /// Parent whose direct children's colliders CloseAllTrigger and OpenAllTrigger switch off and
    /// on as a group when a side view is entered and left; deeper descendants are not touched.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Parent searched through all its descendants by CloseAllOffMeshLink, which deactivates every
    /// link found under it on each free-view frame.
    /// </summary>
    public Transform AllOffMeshLinkFather;

    public Transform rotateBase;
    public Transform rotatehandle;
    

    NavMeshAgent agent;
    /// <summary>
    /// Current view mode: "freedom", "front", "back", "left", "right" or "top". Update's switch
    /// dispatches on it, and double-clicks move between "freedom" and the side chosen by Status.
    /// </summary>
    string sceneNum;
    MouseClick click;
    /// <summary>
    /// Pose of this transform saved when a double-click leaves the free view; the next double-click
    /// writes both values back, so the camera returns to where the user left it.
    /// </summary>
    Vector3 position;
    Vector3 angle;

    /// <summary>
    /// Flags read only by RotateBaseMove: it acts while rotateAllow is 1 and clears it when a turn
    /// finishes or is blocked, and animPlayAllow gates a single play of the handle animation.
    /// </summary>
    int rotateAllow;
    int animPlayAllow;

    /// <summary>
    /// The side arrays follow one pattern. The all... sets are the colliders enabled for that side.
    /// Each ...Road1 or ...Road2 set is a surface the player must stand on, its ...Ray set lists
    /// the click targets that count for it, and its ...OffMeshLink set is activated while the
    /// player stands there. The ...RepeatPoint set feeds RepeatPoint.
    /// </summary>
    public Transform[] frontRedOffMeshLink1;
    public Transform[] frontBlueOffMeshLink1;
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;
    public Transform[] frontRedRay1;
    public Transform[] frontRedRoad1;
    public Transform[] frontBlueRay1;
    public Transform[] frontBlueRoad1; 
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;

    public Transform[] backBlueOffMeshLink1;
    public Transform[] allBackBlueRoad;
    public Transform[] allBackRedRoad;
    public Transform[] backBlueRay1;
    public Transform[] backBlueRoad1;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;

    public Transform[] rightRedOffMeshLink1; 
    public Transform[] allRightRedRood;
    public Transform[] allRightBlueRood;
    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1; 
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;

    public Transform[] leftRedOffMeshlink1;
    public Transform[] leftRedOffMeshlink2;
    public Transform[] leftBlueOffMeshLink1;
    public Transform[] allLeftRedRood;
    public Transform[] allLeftBlueRood;
    public Transform[] leftRedRay1;
    public Transform[] leftRedRoad1;
    public Transform[] leftRedRay2;
    public Transform[] leftRedRoad2;
    public Transform[] leftBlueRay1;
    public Transform[] leftBlueRoad1;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;

    /// <summary>
    /// Per-step blockers for RotateBaseMove: if the player stands on a member of the step's set, or
    /// on rotateTrigger, the base does not turn and the handle animation plays instead.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] rotateTrigger;

    int navLayer;
    Animation handleAnim;
    Animation rotatePointAnim;
    RaycastHit firstHitPosition;
    /// <summary>
    /// Step of the rotating base, 1 to 4; each finished turn advances it, and step 4 wraps back to
    /// 1.
    /// </summary>
    int rotateState = 1;
    /// <summary>
    /// Frames the left button has been held in the current press. Move accepts a release only when
    /// this is at most 35, so long drags do not count as clicks.
    /// </summary>
    int MouseDownTime;

    /// <summary>
    /// Result of the downward line from the player, refreshed each frame in Update. It names the
    /// surface underfoot and is read by ContainRoad, RepeatPoint, ChangeColour, FinalTarget and the
    /// double-click handler.
    /// </summary>
    RaycastHit hitColour;
    RaycastHit hitHandle;
    /// <summary>
    /// Stays 0 until RepeatPoint has run for the current side view; each double-click into a side
    /// resets it, so the warp check happens once per entry.
    /// </summary>
    int repeatPointCount;
    public Transform light;

    /// <summary>
    /// Frame countdown gating OffMeshLinkTp. It starts at 50, drops by one per frame until it
    /// reaches 0, and is set to 10 after each completed link, which gives a ten-frame pause between
    /// link jumps.
    /// </summary>
    int time = 50;

    int frontLayer = 8;
    int backLayer = 16;
    int rightLayer = 32;
    int leftLayer = 64;
    int together = 128;
    int allLayer = 249;

    public Transform target; //是用来控制相机距离的物体
    public float rotateSpeed;
    /// <summary>
    /// Glide speeds for entering a side view, both scaled by Time.deltaTime: position moves 200
    /// world units per second, and the Euler angles move as one vector, up to 75 combined degrees
    /// per second.
    /// </summary>
    float screenSpeed = 200f;
    float screenSpeed1 = 75f;
    RaycastHit hitRood;
    RaycastHit hitPosition; //碰撞点检测
    Ray ray; //射线
    /// <summary>
    /// Scratch path filled by agent.CalculatePath in Move; only its status is checked before
    /// SetDestination is called.
    /// </summary>
    NavMeshPath path;
    /// <summary>
    /// Click destination, taken from the clicked object's transform position rather than the exact
    /// hit point, so the player heads to the object's pivot. PlaySanJiao places its marker from it
    /// too.
    /// </summary>
    Vector3 road;
    Animation anim;
    /// <summary>
    /// Layer of the last surface found under the player. It keeps its old value while the downward
    /// line hits nothing, so ChangeColour holds the last scheme.
    /// </summary>
    int layerNum;


   
    /// <summary>
    /// Slots 0 to 2 hold the renderers of the player's children Line001 to Line003, and
    /// ChangeColour and ChangeWhite write only those three.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Each colour is a set of RGB bytes divided by 255, and each Transparent variant repeats its
    /// base colour with alpha 0.5.
    /// </summary>
    Color white = new Color(212f / 255f, 191f / 255f, 164f / 255f, 1f);
    Color whiteTransparent = new Color(212f / 255f, 191f / 255f, 164f / 255f, 0.5f);

    Color red = new Color(229f / 255f, 135f / 255f, 128f / 255f, 1f);
    Color redTransparent = new Color(229f / 255f, 135f / 255f, 128f / 255f, 0.5f);

    Color blue = new Color(26f / 255f, 119f / 255f, 149f / 255f, 1f);
    Color blueTransparent = new Color(26f / 255f, 119f / 255f, 149f / 255f, 0.5f);

    /// <summary>
    /// Fixed camera poses for the side views. Each sits 70 units from the origin on one axis with a
    /// yaw that faces back toward it; for example, front sits at z = 70 with yaw 180 and looks
    /// along negative z.
    /// </summary>
    Vector3 frontAngle = new Vector3(0f, 180f, 0f);
    Vector3 frontPosition = new Vector3(0f, 0f, 70f);

    Vector3 backAngle = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Yaw 360 is the same heading as 0, but MoveTowards works on the raw numbers, so aiming at 360
    /// from a yaw of 330 climbs by 30 degrees instead of falling 330 degrees through the other
    /// sides.
    /// </summary>
    Vector3 backAngle2 = new Vector3(0f, 360f, 0f);
    Vector3 backPosition = new Vector3(0f, 0f, -70f);

    Vector3 leftAngle = new Vector3(0f, 270f, 0f);
    Vector3 leftPosition = new Vector3(70f, 0f, 0f);

    Vector3 rightAngle = new Vector3(0f, 90f, 0f);
    Vector3 rightPosition = new Vector3(-70f, 0f, 0f);

    Vector3 topAngle = new Vector3(90f, 0f, 0f);
    Vector3 topPosition = new Vector3(0f, 50f, 0f);

    /// <summary>
    /// The base's stops are quarter turns of pitch at a fixed yaw of 90. toolRotation, at 360, is
    /// step 4's target, and step 1 swaps it for firstRotation before turning onward.
    /// </summary>
    Quaternion firstRotation = Quaternion.Euler(0f, 90f, 0f);
    Quaternion secondRotation = Quaternion.Euler(90f, 90f, 0f);
    Quaternion thirdRotation = Quaternion.Euler(180f, 90f, 0f);
    Quaternion forthRotation = Quaternion.Euler(270f, 90f, 0f);
    Quaternion toolRotation = Quaternion.Euler(360f, 90f, 0f); //圆盘开关的四个角度


    public Transform mainCamera; //主相机
    RaycastHit hitPlayer; //检测玩家的射线投射



    public Transform finalPoint;
    public GameObject panel;
    public GameObject sanjiao;

    Animation sanjiaoAnim;
    // Start is called before the first frame update
    void Start()
    {
        // Transform.Find returns null when a child is missing, so the player must have children
        // named Line001 to Line003 with MeshRenderers, or these lines throw.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();

        layerNum = 0;
        navLayer = 1;
        sceneNum = "freedom";
        // MouseClick must sit on this same GameObject, because Update calls it every frame.
        click = GetComponent<MouseClick>();

        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();

    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the ground probe below, so it tests the surface found on the previous frame.
        FinalTarget();
        click.AllowMove();
        print(sceneNum);
        anim.Play("菱形");
        // Probes from 1 to 10 units below the player against every layer; the result is the ground
        // record used for the rest of this frame.
        Physics.Linecast(player.transform.position -1* Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour,  -1);
  
        // The rendering camera and the light copy this object's pose, so moving this transform is
        // what moves the view; the light is tilted 15 degrees further down.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15f, transform.eulerAngles.y, 0);
 
        if (Input.GetMouseButton(0))
        {
            // Order matters: on the press frame GetMouseButton is also true, so the count
            // increments and is then reset to 0 by the check below.
            MouseDownTime++;
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
 
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Clicks are resolved only on release. hitPosition takes the first hit on any layer
            // and hitHandle the first hit on layer 1 alone, since mask 2 is bit 1. hitPosition
            // keeps its value between releases, so the side-view ContainColour checks test the
            // last click.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            Physics.Raycast(ray, out hitHandle, 1000,  2);
             
        }
        // Stops at 0 instead of going negative, so OffMeshLinkTp's time == 0 test stays true until
        // it sets a new cooldown.
        if (time != 0)
        {
            time--;
        }
        if (click.DoubleClick())
        {
            // Clears MouseClick's stime, which Move requires to be 50 before it accepts a click.
            click.stime = 0;
            if (hitColour.transform != null)
            {
                // Turning the agent off and on resets it before the new destination, here the
                // centre of the surface underfoot.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
            if (sceneNum == "freedom")
            {  
                repeatPointCount =0;
                // 256 is bit 8, so while the camera glides into a side view it renders only
                // objects on layer 8.
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                // Saved on every double-click from the free view, before Status may change the
                // mode, so the free-view pose can be restored later.
                position = transform.position;
                angle = transform.eulerAngles;
                CloseAllTrigger(AllTrigerFather);
                // Status picks the side from the current yaw. If the pitch is between 75 and 180
                // degrees, sceneNum stays "freedom".
                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    OpenAllTrigger(AllTrigerFather);
                }
               
            }
            else
            { 
                // Leaving a side view draws every layer again, brings back the direct-child
                // triggers and restores the saved pose at once, without a glide.
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                transform.position = position;
                transform.eulerAngles = angle; 
            }
        }

        switch (sceneNum)
        {
            case "freedom":
                 
                // In the free view, links left on by a side view are switched off each frame, the
                // player's colouring follows the ground, the camera orbits or drifts, and clicks
                // may go anywhere with a complete path.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                Move(-1);


                break;

            case "front": 
                // Enabled every frame in this mode because the double-click turned off all direct
                // children of AllTrigerFather.
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                
                // Unity's Vector3 == is approximate, and MoveTowards lands exactly on the target
                // once it is within one step, so this test turns false when the glide ends.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)//旋转开始到从前面到既定位置前
                {

                    // A pitch above 180 means the camera was looking upward. Resetting it to 1
                    // stops MoveTowards from walking x down from, say, 350 to 0 through the whole
                    // downward range.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    // For example, from yaw 200 and pitch 0 the front view needs 20 degrees, about
                    // 0.27 s at 75 degrees per second.
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime); 
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                   
                   
                }
                else  //旋转到前面后
                {

                    // RepeatPoint runs on the first frame after arrival only.
                    if(repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    
                    // If the player stands on none of this side's roads, the player's lines go
                    // back to the neutral white scheme.
                    if(ContainRoad(allFrontRedRood)==false && ContainRoad(allFrontBlueRood) == false )
                    {
                         
                        ChangeWhite();
                    }
                    // Each road check pairs its surface with its links and click targets. Move(10)
                    // then also requires the ground under the player to be on layer 10, which
                    // ChangeColour shows as red; Move(11) requires layer 11, shown as blue.
                    if(ContainRoad(frontRedRoad1))
                    {
                        
                        OpenOffMeshLink(frontRedOffMeshLink1);
                        OffMeshLinkTp(); 
                        if(ContainColour(hitPosition,frontRedRay1))
                        {
                            Move(10);
                        }


                    } 
                    if(ContainRoad(frontBlueRoad1))
                    {
                        OpenOffMeshLink(frontBlueOffMeshLink1);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,frontBlueRay1))
                        {
                            Move(11);
                        }
                    } 
                    
                }
                break;

            case "back":
                OpenTrigger(allBackBlueRoad);
                OpenTrigger(allBackRedRoad);
                if (transform.eulerAngles != backAngle || transform.position != backPosition)//旋转开始到从前面到既定位置前
                {

                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    } 
                    // Yaws from 315 up to 360 aim at backAngle2 (360), so the turn goes the short
                    // way; yaws from 0 to 45 aim at 0 directly.
                    if(transform.eulerAngles.y>=315&&transform.eulerAngles.y<360)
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
                    
                    if(ContainRoad(allBackBlueRoad)==false && ContainRoad(allBackRedRoad) == false )
                    {
                        ChangeWhite();
                    }
                    
                    if(ContainRoad(backBlueRoad1))
                    {
                        OpenOffMeshLink(backBlueOffMeshLink1);
                        OffMeshLinkTp();
                        
                        if(ContainColour(hitPosition,backBlueRay1))
                        {
                            
                            Move(11);
                        }
                    } 
                }
                
                break;

            case "left":
                OpenTrigger(allLeftBlueRood);
                OpenTrigger(allLeftRedRood);

                if (transform.eulerAngles != leftAngle || transform.position != leftPosition)//旋转开始到从前面到既定位置前
                {

                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                    
                }
                else //左侧转换完成
                {
                    // Same steps as the other sides, but the left has two red roads, each with its
                    // own links and click targets.
                    if(ContainRoad(allLeftBlueRood)==false && ContainRoad(allLeftRedRood)==false)
                    {
                        
                        ChangeWhite();
                    }
                    if(repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if(ContainRoad(leftBlueRoad1))
                    {
                        OpenOffMeshLink(leftBlueOffMeshLink1);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,leftBlueRay1))
                        {
                            Move(11);
                        }
                    } 
                    if(ContainRoad(leftRedRoad1))
                    {
                        OpenOffMeshLink(leftRedOffMeshlink1);
                        OffMeshLinkTp();
                        if( ContainColour(hitPosition,leftRedRay1))
                        { 
                            Move(10);
                        }
                    } 
                    if(ContainRoad(leftRedRoad2))
                    {
                        OpenOffMeshLink(leftRedOffMeshlink2);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,leftRedRay2))
                        {
                            Move(10);  
                        }
                    } 

                }
                break;

            case "right": 
                OpenTrigger(allRightBlueRood);
                OpenTrigger(allRightRedRood);
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition)//旋转开始到从前面到既定位置前
                {

                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    transform.position = Vector3.MoveTowards(transform.position, rightPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
                    
                }
                else
                {
                    if(ContainRoad(allRightBlueRood)==false && ContainRoad(allRightRedRood)==false)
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
                        OpenOffMeshLink(rightRedOffMeshLink1);
                        OffMeshLinkTp(); 
                        if(ContainColour(hitPosition,rightRedRay1))
                        {
                            Move(10);
                        }
                    }


                }
                break;

            // No behaviour is attached to this mode, and Status assigns only the four sides.
            case "top": 

                break;

            default:
                break;

        }
       
    }
    /// <summary>
    /// Free-view camera control. A single moving touch orbits this transform around target;
    /// otherwise the yaw is pushed by rotateSpeed each frame toward the nearest multiple of 90
    /// degrees, the headings of the side views.
    /// </summary>
    void camerarotate()
    {
        if (Input.touchCount==1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float MoveX = Input.GetAxis("Mouse X");
                float MoveY = -Input.GetAxis("Mouse Y");
                // Yaw turns around world up by 2.5 degrees per unit of axis input.
                transform.RotateAround(target.transform.position, Vector3.up, MoveX * 2.5f);
                // eulerAngles.x is reported in the range 0 to 360, so the -1 bound always holds
                // and this branch lets pitch 0 to 75 move either way.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                   
                    transform.RotateAround(target.transform.position, transform.right, MoveY * 2.5f);

                }
                else if ((transform.eulerAngles.x > 75) && (MoveY < 0) && transform.eulerAngles.x <= 90)
                {
                    // Between 75 and 90, only a negative MoveY is applied, which tilts the camera
                    // back up toward 75.
                    transform.RotateAround(target.transform.position, transform.right, MoveY * 2.5f);
                }
                else if ((transform.eulerAngles.x >= 300) && (MoveY >= 0))
                {
                    // Once pitch wraps below 0 into the 300s, only MoveY >= 0 is applied, which
                    // tilts it back down. For example, pitch 5 with MoveY -3 steps to 357.5, and
                    // any further upward step is then ignored.
                    transform.RotateAround(target.transform.position, transform.right, MoveY * 2.5f);
                }
                // Frames with a touch orbit skip the yaw drift below.
                return;
            }
        }
        // The drift runs only when the pitch is in the same band Status uses to pick a side.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x> 180)
        {
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
               
                // Each range pushes yaw toward the quarter turn inside it: 0 to 45 turns down
                // toward 0, 315 to 360 turns up toward 360, 45 to 90 turns up and 90 to 135 turns
                // down toward 90, and so on. For example, yaw 100 loses rotateSpeed degrees per
                // frame as it nears 90.
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
            {
                
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }

            if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
            {
               
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 135)
            {
               
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }

            if (transform.eulerAngles.y >= 135 && transform.eulerAngles.y < 180)
            {
                
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }


            // This boundary is 225, where Status splits "front" from "left".
            if (transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
            {
               
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 225 && transform.eulerAngles.y < 270)
            {
                
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }

            if (transform.eulerAngles.y >= 270 && transform.eulerAngles.y < 315)
            {
                
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }

        }

    }


    /// <summary>
    /// Maps yaw to a side, each range including its lower bound: 135 to 225 gives "front", 225 to
    /// 315 "left", 315 through 0 to 45 "back", and 45 to 135 "right". For example, yaw 200 gives
    /// "front". With pitch in (75, 180] nothing is assigned and the previous mode stays.
    /// </summary>
    void Status()
    { 
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x> 180)//上下视角旋转的左右小于75度的范围
        {
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }
            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            if ((transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0) || (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360))
            {
                sceneNum = "back";
            }
            if (transform.eulerAngles.y < 135 && transform.eulerAngles.y >= 45)
            {
                sceneNum = "right";
            }
        } 
    }
    /// <summary>
    /// True when the surface under the player, as found by this frame's downward probe, is one of
    /// the array's transforms; a null or empty array gives false.
    /// </summary>
    bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                if (hitColour.transform == i)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same membership test as ContainRoad but for any hit; it is used with hitPosition to check
    /// the last clicked object.
    /// </summary>
    bool ContainColour(RaycastHit hit,Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                if (hit.transform == i)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Each element must carry a Collider, because GetComponent returns null otherwise and the
    /// assignment would throw; a null array is skipped.
    /// </summary>
    void  OpenTrigger(Transform[] tf)
    { 
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                i.GetComponent<Collider>().enabled = true;
            }
        }

    }
    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                i.GetComponent<Collider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Visits only direct children and skips those without a Collider, unlike OpenTrigger.
    /// </summary>
    void OpenAllTrigger(Transform tf)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).GetComponent<Collider>() != null)
            {
                tf.GetChild(i).GetComponent<Collider>().enabled = true;
            }
        }
    }
    void CloseAllTrigger(Transform tf)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).GetComponent<Collider>() != null)
            {
                tf.GetChild(i).GetComponent<Collider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// Each element must carry an OffMeshLink; activating it lets the agent plan paths across it.
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform i in offMeshLinkTF)
            {
                
                i.GetComponent<OffMeshLink>().activated = true;
            }

        }
    }
    void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform i in offMeshLinkTF)
            {
                i.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }
    void CloseAllOffMeshLink(Transform tf)
    {

        // GetComponentsInChildren covers the parent itself and all its active descendants.
        foreach (var item in tf.GetComponentsInChildren<OffMeshLink>())
        {
            item.activated = false;
        }
    }
    
    /// <summary>
    /// Sets road from the last clicked object and, on the release frame, sends the agent there if a
    /// complete path exists. A value of -1 means any ground; any other value is a layer index that
    /// the surface 2 to 10 units under the player must be on. Either way the click counts only when
    /// the press lasted at most 35 frames and click.stime is 50; otherwise MouseDownTime is reset.
    /// </summary>
    void Move( int layerMaskNum)
    {
        

        // Both checks assign the same value, so road follows hitPosition whenever it names an
        // object; if nothing was hit, road keeps its earlier value.
        if (layerMaskNum == -1 && hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        if (layerMaskNum !=  -1 && hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        
         

       

        // The && chain short-circuits from left to right, so CalculatePath runs only after the
        // layer and release checks pass. The re-raycast reuses the ray stored on this same
        // release.
        if (layerMaskNum != -1 && Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position -10 * Vector3.up, out hitRood, -1) && Physics.Raycast(ray, out hitPosition, 1000f, -1)  && Input.GetMouseButtonUp(0) && hitRood.transform.gameObject.layer == layerMaskNum && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
        {
 
            // For example, a 20-frame tap with stime at 50 places the marker and sets the
            // destination, while a 40-frame hold only clears the counter.
            if (MouseDownTime <= 35 && click.stime == 50)
            {
                PlaySanJiao();
                agent.SetDestination(road);
             
            }
             
            else
            {
                MouseDownTime = 0;
                 
            } 
        }


        // Free-view variant of the check above, without the ground-layer test.
        if (layerMaskNum == -1 && hitPosition.transform != null && Physics.Raycast(ray, out hitPosition, 1000f, -1) && Input.GetMouseButtonUp(0) &&  agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
        {
            if (MouseDownTime <= 35 && click.stime == 50)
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
    /// While the agent is on an active link in a side view and the cooldown is 0, a player within
    /// 5.5 units of either end has the link finished at once instead of traversing it. time is then
    /// set to 10 frames.
    /// </summary>
    void OffMeshLinkTp()
    {

        if (agent.isOnOffMeshLink && sceneNum != "freedom" && time == 0)
        {
            if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5f)
            {
                agent.CompleteOffMeshLink();    
                time = 10;                   
            }

            if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.5f)
            {
                agent.CompleteOffMeshLink();
                time = 10;
            }
             
        }
    }
    //旋转平台转换什么时候出发代码
    void RepeatPoint(Transform[] tf)
    {
        // tf[0] is the warp target, and tf[1], plus tf[2] when present, are the surfaces that
        // trigger the warp, so the array needs at least two entries. Standing on a trigger moves
        // the agent 4 units above tf[0] through Warp, with no path-finding.
        if(tf != null && tf.Length != 0)
        {
            // Entries past index 2 are never checked.
            if(tf.Length <=2)
            {
                if (tf[1] == hitColour.transform)
                {
                    agent.Warp(tf[0].position + 4 * Vector3.up);
                }
            }
            else
            {
                if (tf[1] == hitColour.transform || tf[2] == hitColour.transform)
                {
                    agent.Warp(tf[0].position + 4 * Vector3.up);
                } 
            }
        }
         
    }

     
    void ChangeColour()
    {
        // If nothing lies on the line from mainCamera to this transform, or the first thing hit is
        // not on layer 8, the three lines fade to alpha 0.2 and keep their RGB. Short-circuiting
        // means hitPlayer is not read on a miss.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) || hitPlayer.transform.gameObject.layer != 8)
        { 
                renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
                renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
                renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f); 
        }
        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        if (layerNum == 9)
        {
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = blueTransparent;
        }
        if (layerNum == 10)
        {
            renderer[0].material.color = red;
            renderer[1].material.color = blueTransparent;
            renderer[2].material.color = whiteTransparent;
        }
        if (layerNum == 11)
        {
            renderer[0].material.color = blue;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }
    }
        

    /// <summary>
    /// Neutral scheme for side views when the player stands on none of that side's roads.
    /// </summary>
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
         
    }

  
    /// <summary>
    /// Four-step state machine that turns rotateBase a quarter turn per step while rotateAllow is
    /// 1. Each step blends toward its target with Quaternion.Lerp, using t = 4 × deltaTime, so
    /// every frame closes a fixed share of the gap. Unity's Quaternion == allows small differences,
    /// and once it matches, the step clears rotateAllow and advances rotateState. If the player
    /// stands on the step's blocker set or rotateTrigger, the handle animation plays once instead,
    /// provided animPlayAllow is 1.
    /// </summary>
    void RotateBaseMove()
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (ContainRoad(disRotate1) == false && ContainRoad(rotateTrigger) == false)
                    {
                        // At the fourth stop, the base is first set to firstRotation, the same
                        // orientation written with pitch 0, so the Lerp toward secondRotation
                        // starts from that form.
                        if (rotateBase.rotation == toolRotation)
                        {
                            rotateBase.rotation = firstRotation;
                        }

                        if (rotateBase.rotation != secondRotation)
                        {
                            // For example, at 60 fps t is about 0.067, so about 6.7 percent of the
                            // remaining angle is covered each frame.
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 2;
                        }
                    }
                    else 
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    break;

                case 2:
                    if (ContainRoad(disRotate2) == false && ContainRoad(rotateTrigger) == false)
                    {

                        if (rotateBase.rotation != thirdRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 3;
                        }
                    }
                    else 
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    break;

                case 3:
                    if (ContainRoad(disRotate3) == false && ContainRoad(rotateTrigger) == false)
                    {
                        if (rotateBase.rotation != forthRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 4;
                        }
                    }
                    else 
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    break;

                case 4:
                    // Step 4 checks disRotate1, the same set as step 1.
                    if (ContainRoad(disRotate1) == false && ContainRoad(rotateTrigger) == false)
                    {
                        if (rotateBase.rotation != toolRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, toolRotation, Time.deltaTime * 4f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 1;
                        }
                    }
                    else 
                    {
                        if (animPlayAllow == 1)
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
    /// Runs every frame while the player stands on finalPoint, so the panel is shown and the file
    /// rewritten on each such frame. Level.txt must already exist: it is read in full, parsed into
    /// Level with JsonUtility, given level10 = 1, and written back through CreateText, which
    /// replaces the old contents.
    /// </summary>
    void FinalTarget()
    {
        if(hitColour.transform!= null&&hitColour.transform == finalPoint)
        {
                
            // The file is Level.txt inside the persistent folder.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");

            panel.SetActive(true);

            StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");
        
                string json = sr.ReadToEnd ();

                // The reader is closed before CreateText opens the same file for writing.
                sr.Close();
                sr.Dispose();
                Level level = JsonUtility.FromJson<Level>(json);
                level.level10 = 1;


                string jsonStr = JsonUtility.ToJson(level);
                StreamWriter sw = file.CreateText ();
                sw.Write(jsonStr);

                sw.Close();
                sw.Dispose();
        }
    }

     
    /// <summary>
    /// Returns streamingAssetsPath with "Level.json" appended by string concatenation.
    /// </summary>
    string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }
    /// <summary>
    /// Shows the click marker 1 unit above road and plays its animation; Move calls this after road
    /// is set and just before SetDestination.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}

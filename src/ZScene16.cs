/*
 * Runs one puzzle level. Each frame it rebuilds the player's NavMesh area mask from two platform
 * flags, casts a line down from the player to find the tile underfoot, and copies this object's
 * pose onto the camera and light. A double click reported by MouseClick switches between a free
 * orbit view and one of four side views, picked from the yaw. In a side view the camera glides to
 * a preset pose, and then per-side tile arrays decide which colliders, off-mesh links and click
 * moves are live. Clicks are read on mouse release and Move turns them into agent paths; reaching
 * finalPoint updates Level.txt.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Must sit on the object that also carries MouseClick. Its own transform is the camera pose:
/// camerarotate orbits it, the side views animate it, and playerCamera and light copy it every
/// frame.
/// </summary>
public class ZScene16 : MonoBehaviour
{
    /// <summary>
    /// Must have children named Line001, Line002 and Line003 with MeshRenderers, plus Animation and
    /// NavMeshAgent components, all looked up once in Start.
    /// </summary>
    public Transform player;
    public Transform playerCamera;
    /// <summary>
    /// OpenAllTrigger and CloseAllTrigger switch only the colliders on its direct children; deeper
    /// descendants are not touched.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Every OffMeshLink under this object, at any depth, is deactivated each frame while in the
    /// free view.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    public Transform rotateBase;
    public Transform rotatehandle;

    private NavMeshAgent agent;
    /// <summary>
    /// Holds one of "freedom", "front", "back", "left" or "right"; the switch in Update picks the
    /// per-frame behaviour from it.
    /// </summary>
    private string sceneNum;
    private MouseClick click;
    /// <summary>
    /// Set only when entering a side view, and restored together with angle when leaving it, so the
    /// free view resumes where it was.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;//记录前一窗口位置
    /// <summary>
    /// RotateBaseMove only advances while this is 1, and sets it to 0 when a turn completes or is
    /// blocked.
    /// </summary>
    private int rotateAllow;//判断地板是否处于转动状态
    /// <summary>
    /// Gates the blocked-turn case in RotateBaseMove: the handle animation plays only while this is
    /// 1, and both flags are then cleared.
    /// </summary>
    private int animPlayAllow;//判断把手是否处于旋转状态
    /// <summary>
    /// Frame cooldown for OffMeshLinkTp. Update lowers it by one per frame down to 0, and a
    /// completed link sets it to 10. Starting at 50 keeps links from being completed early during
    /// the first 50 frames.
    /// </summary>
    private int time = 50;

    /// <summary>
    /// Tiles whose colliders Update re-enables every frame. While the player stands on one, double
    /// clicks and free-view click moves are ignored.
    /// </summary>
    public Transform[] emptyCube;
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;
    /// <summary>
    /// The per-side arrays follow one scheme. Road arrays are tiles the player must stand on,
    /// tested through hitColour. Ray arrays are tiles the click must land on, tested through
    /// hitPosition. OffMeshLink arrays are links switched on while the player stands on the
    /// matching road.
    /// </summary>
    public Transform[] frontRedOffMeshLink1;
    public Transform[] frontRedRay1;
    public Transform[] frontRedRoad1;
    public Transform[] frontBlueRay1;
    public Transform[] frontBlueRoad1;
    /// <summary>
    /// Their colliders are switched off once the front view has settled.
    /// </summary>
    public Transform[] frontCloseObject;
    /// <summary>
    /// RepeatPoint reads entry 0 as the warp destination, and entries 1 and, when present, 2 as the
    /// tiles that trigger it. It needs at least two entries.
    /// </summary>
    public Transform[] frontRepeatPoint;
    public Transform[] frontSpecial1;
    public Transform[] allBackBlueRoad;
    public Transform[] allBackRedRoad;
    /// <summary>
    /// Opened only when moveNum1 and moveNum2 are both not 1; each of the other back link sets
    /// below carries its own moveNum condition.
    /// </summary>
    public Transform[] backBlueOffMeshLink1NM1NM2;
    public Transform[] backBlueOffMeshLink2Nm2;
    public Transform[] backBlueOffMeshLink3M1;
    public Transform[] backBlueOffMeshLink4M2;
    public Transform[] backBlueRay1;
    public Transform[] backBlueRoad1;
    public Transform[] backBlueRay2;
    public Transform[] backBlueRoad2;
    public Transform[] backBlueRay3;
    public Transform[] backBlueRoad3;
    public Transform[] backBlueRay4;
    public Transform[] backBlueRoad4;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint1;
    public Transform[] backSpecialPoint;
    public Transform[] backSpecialPoint1;
    public Transform[] backSpecialPoint2;
    public Transform[] allRightRedRood;
    public Transform[] allRightBlueRood;
    public Transform[] rightRedOffMeshLink1;
    public Transform[] rightBlueOffMeshLink1NM1;
    public Transform[] rightBlueOffMeshLink2M1;
    public Transform[] rightBlueOffMeshLink3M2;
    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1;
    public Transform[] rightBlueRay1;
    public Transform[] rightBlueRoad1;
    public Transform[] rightBlueRay2;
    public Transform[] rightBlueRoad2;
    public Transform[] rightBlueRay3;
    public Transform[] rightBlueRoad3;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint1;
    public Transform[] rightSpecial1;
    public Transform[] rightSpecial2;
    public Transform[] rightSpecial3;
    public Transform[] rightSpecial4;
    public Transform[] allLeftRedRood;
    public Transform[] allLeftBlueRood;
    public Transform[] leftRedOffMeshLink1;
    public Transform[] leftBlueOffMeshlink1;
    public Transform[] leftBlueOffMeshlink1M1;
    public Transform[] leftRedRay1;
    public Transform[] leftRedRoad1;
    public Transform[] leftRedRay2;
    public Transform[] leftRedRoad2;
    public Transform[] leftBlueRay1;
    public Transform[] leftBlueRoad1;
    public Transform[] leftBlueRay2;
    public Transform[] leftBlueRoad2;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint1;
    public Transform[] leftSpecial1;
    /// <summary>
    /// Standing on a tile in one of these arrays blocks a turn in RotateBaseMove: disRotate1 blocks
    /// states 1 and 4, disRotate2 state 2, and disRotate3 state 3. rotateTrigger blocks every
    /// state.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] rotateTrigger;

    /// <summary>
    /// Both rates are per second, scaled by Time.deltaTime: screenSpeed in world units for the
    /// glide, screenSpeed1 in degrees for the turn. At 100, a camera 100 units from its preset
    /// arrives in about one second.
    /// </summary>
    private float screenSpeed = 100;//视角转换速度
    private float screenSpeed1 = 100;
    /// <summary>
    /// Preset camera poses for the side views. Each position sits 100 units out on an axis at
    /// height 5, with a yaw that faces the origin.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 5, 100);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Used as the turn target when the yaw is between 315 and 360, so the camera turns the short
    /// way: from 350 it moves 10 degrees up to 360, instead of 350 degrees down to 0.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 5, -100);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(100, 5, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-100, 5, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);
    /// <summary>
    /// Targets for rotateBase: states 1 to 4 head for pitch 90, 180, 270 and 360 in turn.
    /// toolRotation at 360 faces the same way as firstRotation, and state 1 swaps one for the other
    /// before starting the next quarter turn.
    /// </summary>
    private Quaternion firstRotation = Quaternion.Euler(0, 90, 0);
    private Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
    private Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
    private Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
    private Quaternion toolRotation = Quaternion.Euler(360, 90, 0);
    /// <summary>
    /// The quarter turn RotateBaseMove performs next, cycling 1, 2, 3, 4 and back to 1.
    /// </summary>
    private int rotateState = 1;
    private Animation handleAnim;
    private Animation rotatePointAnim;
    /// <summary>
    /// NavMesh area mask for the agent, rebuilt at the top of every Update and then narrowed by the
    /// active view.
    /// </summary>
    private int navLayer;
    /// <summary>
    /// Area bits: walkable is bit 0, then front is bit 3, back 4, right 5, left 6, together 7,
    /// empty 8, move 9 and special 10.
    /// </summary>
    private int walkable = 1;
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    private int together = 128;
    private int empty = 256;
    private int move = 512;
    private int special = 1024;
    /// <summary>
    /// Bits 0 and 3 to 10 combined, which adds up to 2041.
    /// </summary>
    private int allLayer = (1 << 0) + (1 << 3) + (1 << 4) + (1 << 5) + (1 << 6) + (1 << 7) + (1 << 8) + (1 << 9) + (1 << 10);

    private RaycastHit firstHitPosition;//判断射线打的第一个物体
    private Transform hitPostionTf;
    /// <summary>
    /// Frames the left button has been held for; Move only treats a release as a click when this is
    /// 35 or less.
    /// </summary>
    private int MouseDownTime;
    /// <summary>
    /// Filled every frame by a downward Linecast from 1 to 10 units below the player. ContainRoad
    /// and most tile checks read it, and its transform is null when nothing is below.
    /// </summary>
    private RaycastHit hitColour;//判断射线打中的路（方便判断pathfinding）
    private RaycastHit hitHandle;
    /// <summary>
    /// Five slots, of which Start fills 0 to 2; only those three are read.
    /// </summary>
    private MeshRenderer[] renderer = new MeshRenderer[5];
    private Color white = new Color(212f / 255f, 191f / 255f, 164f / 255f, 1);
    private Color whiteTransparent = new Color(212f / 255f, 191f / 255f, 164f / 255f, 0.5f);
    private Color red = new Color(229f / 255f, 135f / 255f, 128f / 255f, 1);
    private Color redTransparent = new Color(229f / 255f, 135f / 255f, 128f / 255f, 0.5f);
    private Color blue = new Color(26f / 255f, 119f / 255f, 149f / 255f, 1);
    private Color blueTransparent = new Color(26f / 255f, 119f / 255f, 149f / 255f, 0.5f);
    /// <summary>
    /// 0 means the current side view has not yet run its one-time RepeatPoint; entering a side view
    /// resets it.
    /// </summary>
    private int repeatPointCount;
    public Transform light;
    public Transform target;
    /// <summary>
    /// Degrees per frame for the yaw snapping in camerarotate; unlike the glide speeds, it is not
    /// scaled by Time.deltaTime.
    /// </summary>
    public float rotateSpeed;
    private RaycastHit hitRood;//判断点击位置的路
    /// <summary>
    /// Written only on mouse release, so between clicks it still holds the last click;
    /// ContainColour and Move read it.
    /// </summary>
    private RaycastHit hitPosition;//判断点击位置的路的颜色
    private Ray ray;
    private NavMeshPath path;
    /// <summary>
    /// Pivot position of the clicked object, not the exact hit point; it keeps its last value when
    /// a release hits nothing.
    /// </summary>
    private Vector3 road;//获取点击的路面坐标
    private Animation anim;//把角色动画拿过来用
    /// <summary>
    /// Kept from the last tile when nothing is under the player, so the colours stay as they were.
    /// </summary>
    private int layerNum;//获取相机打在的路的颜色
    public Transform mainCamera;//主相机
    private RaycastHit hitPlayer;
    public Transform changeCube1;
    public Transform changeCube2;
    public Transform moveBase1;
    public Transform moveBase2;
    public Transform moveBase3;
    /// <summary>
    /// Each goes from 0 to 1 once MoveDown has brought its platforms into place, and no code here
    /// sets it back. moveNum1 swaps the front area for back and special; moveNum2 swaps right for
    /// left.
    /// </summary>
    private int moveNum1;
    private int moveNum2;
    /// <summary>
    /// Standing on this tile triggers FinalTarget.
    /// </summary>
    public Transform finalPoint;
    public GameObject panel;

    public GameObject sanjiao;
    private Animation sanjiaoAnim;
    // Use this for initialization
    void Start()
    {
        // Find returns null for a missing child, and this line then throws, so all three named
        // children must exist.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;
        navLayer = walkable;
        // The level starts in the free view.
        sceneNum = "freedom";
        // MouseClick must be on this same object.
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        // Allocated once and reused by every CalculatePath call in Move.
        path = new NavMeshPath();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before this frame's Linecast, so it reads the tile found in the previous frame.
        FinalTarget();
        click.AllowMove();
        print(sceneNum);
        print(moveNum1);
        #region LayerMask
        // Example: with moveNum1 and moveNum2 both 0, the mask is 1 + 128 + 256 + 8 + 32 = 425.
        // After both platforms have moved, it becomes 1 + 128 + 256 + 16 + 1024 + 64 = 1489.
        navLayer = walkable + together + empty;
        if (moveNum1 == 0)
        {
            navLayer += frontLayer;
        }
        if (moveNum1 == 1)
        {
            navLayer += backLayer + special;
        }
        if (moveNum2 == 0)
        {
            navLayer += rightLayer;
        }
        if (moveNum2 == 1)
        {
            navLayer += leftLayer;
        }

        // Re-enabled every frame, so if CloseAllTrigger below turns them off, they are back on
        // from the next frame.
        OpenTrigger(emptyCube);

        // Applied now so the double-click block below paths with it; the view cases then subtract
        // bits and assign the mask again.
        agent.areaMask = navLayer;
        #endregion
        anim.Play("菱形");
        
        //用射线判断射到的路的颜色
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);
        //相机运动
        playerCamera.position = transform.position;
        // The visible camera copies this transform, so the side-view glide that moves this
        // transform moves the camera with it.
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        // The light follows the same pose, with pitch raised 15 degrees and roll cleared.
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);
        // On the press frame both this check and GetMouseButtonDown fire, and the reset runs
        // second, so the count restarts at 0. Holding for 20 more frames then reads 20 at release.
        if (Input.GetMouseButton(0))
        {
            MouseDownTime++;
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // The click target is resolved once, on release, against all layers up to 1000 units;
            // a miss leaves hitPosition with a null transform.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            Physics.Raycast(ray, out hitHandle, 1000, -1);
        }
        
        // Cooldown for OffMeshLinkTp, stopping at 0.
        if (time != 0)
        {
            time--;
        }
        #region DoubleBordOpen
        // Standing on an emptyCube tile blocks switching views.
        if (click.DoubleClick() && !ContainRoad(emptyCube))
        {
            // Move only acts while click.stime equals 50, so zeroing it stops this frame's release
            // from also being taken as a move.
            click.stime = 0;

            #region convoy
            if (hitColour.transform != null)
            {
                // Toggling the agent off and on drops its current path before it is sent to the
                // position of the tile underfoot, so it settles on that tile as the view changes.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
            #endregion

            #region camera change
            if (sceneNum == "freedom")
            {
                repeatPointCount = 0;
                // 256 is bit 8, so only layer 8 is drawn while a side view is active.
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                // The free-view pose is saved here so that leaving the side view can restore it.
                position = transform.position;
                angle = transform.eulerAngles;
                // Every tile collider under AllTrigerFather goes off; each side view turns its own
                // arrays back on every frame.
                CloseAllTrigger(AllTrigerFather);
                // Status only sets sceneNum when pitch is 75 or less, or above 180. When looking
                // nearly straight down the double-tap stays in "freedom".
                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = ~0;
                    OpenAllTrigger(AllTrigerFather);
                }
            }
            else
            {
                // Leaving a side view happens in one frame: all layers are drawn again, colliders
                // go back on, the agent is re-centred on its tile, and the saved free-view pose is
                // restored.
                playerCamera.GetComponent<Camera>().cullingMask = ~0;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                if (hitColour.transform != null)
                {
                    agent.SetDestination(hitColour.transform.position);
                }
                transform.position = position;
                transform.eulerAngles = angle;
            }
            #endregion
        }
        #endregion

        #region sceneTrigger
        // Each side view first glides the camera toward its preset pose, and runs its tile logic
        // only once position and angles match exactly. Vector3.MoveTowards lands exactly on the
        // target once the remaining distance is within one step.
        switch (sceneNum)
        {
            case "freedom":
                // The empty bit is always present here because the top of Update adds it. The free
                // view removes it, so free-view paths avoid empty areas.
                navLayer -= empty;
                agent.areaMask = navLayer;
                // In the free view every off-mesh link is off, so paths there use the NavMesh
                // surface only.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                MoveDown();
                // -1 selects the free-view branch of Move, which accepts any clicked object the
                // agent can reach.
                Move(-1);
                break;
            case "front":
                #region forCoordinate
                // These colliders are re-enabled every frame, because CloseAllTrigger switched
                // everything off on entry.
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // A pitch above 180 means the camera is looking up. It is set to 1 first,
                    // because moving from, say, 350 to 0 with MoveTowards would sweep 350 degrees
                    // through straight down instead of 10.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);//防止相机走近视角时发生抖动
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    #region Trigger关闭
                    CloseTrigger(frontCloseObject);
                    #endregion

                    #region RepeatPoint
                    // The front view runs RepeatPoint only while moveNum1 is 0; otherwise the
                    // count stays 0 and this check repeats each frame.
                    if (repeatPointCount == 0 && moveNum1 == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    #endregion

                    if (moveNum1 == 0)
                    {
                        // frontLayer was added at the top of Update under the same moveNum1
                        // condition, so the subtraction matches; the settled front view then paths
                        // without the front area.
                        navLayer -= frontLayer;
                        agent.areaMask = navLayer;
                    }
                    #region walkable
                    // Standing on no red or blue tile of this side turns the player white.
                    // ChangeColour runs only in the free view, so side views keep the last colours
                    // unless ChangeWhite runs.
                    if (!ContainRoad(allFrontRedRood) && !ContainRoad(allFrontBlueRood))
                    {
                        ChangeWhite();
                    }
                    #endregion

                    #region special
                    // After moveNum1 becomes 1, the frontSpecial1 tiles also count as white.
                    if (moveNum1 == 1 && ContainRoad(frontSpecial1))
                    {
                        ChangeWhite();
                    }
                    #endregion

                    #region Red
                    // Standing on a red road opens its links and lets OffMeshLinkTp finish
                    // crossings. A click on a matching tile then moves only if the tile underfoot
                    // is on layer 10, the layer ChangeColour shows as red.
                    if (ContainRoad(frontRedRoad1))
                    {
                        OpenOffMeshLink(frontRedOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay1))
                        {
                            Move(10);
                        }
                    }
                    #endregion

                    #region Blue
                    // The front blue tiles have no links. A click on frontBlueRay1 moves when the
                    // player stands on layer 11, which ChangeColour shows as blue.
                    if (ContainRoad(frontBlueRoad1) && ContainColour(hitPosition, frontBlueRay1))
                    {
                        Move(11);
                    }
                    #endregion
                }
                #endregion
                break;
            case "back":
                #region backCoordinate
                OpenTrigger(allBackBlueRoad);
                OpenTrigger(allBackRedRoad);
                
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // Yaw from 315 to 360 turns toward backAngle2, so the camera takes the short
                    // way to yaw 0; both targets give the same heading.
                    if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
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
                    #region RepeatPoint
                    //repeatPoint功能，使转动至两个move方向时，对应repeatPoint方向的npc会至repeatPoint
                    if (repeatPointCount == 0)
                    {
                        // Unlike the other views, back sets the count to 1 even when RepeatPoint
                        // is skipped because moveNum1 is 1.
                        if (moveNum1 != 1)
                        {
                            RepeatPoint(backRepeatPoint1);
                        }
                        repeatPointCount = 1;
                    }
                    #endregion

                    // The together bit is always present here from the top of Update; the settled
                    // back view paths without it.
                    navLayer -= together;
                    agent.areaMask = navLayer;
                    #region walkable
                    if (!ContainRoad(allBackBlueRoad) && !ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    #endregion

                    #region special
                    // Some back tiles also count as white, each only under its own moveNum
                    // condition.
                    if (ContainRoad(backSpecialPoint)&& moveNum2==0)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backSpecialPoint1)&&moveNum1==1)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backSpecialPoint2) && moveNum2 == 1)
                    {
                        ChangeWhite();
                    }
                    #endregion

                    #region Blue
                    // Four blue sets, each with its own link group, are chosen by moveNum1 and
                    // moveNum2. For every one of them, the click moves only when the player stands
                    // on layer 11.
                    if (ContainRoad(backBlueRoad1)&&moveNum1!=1&&moveNum2!=1)
                    {
                        OpenOffMeshLink(backBlueOffMeshLink1NM1NM2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition,backBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(backBlueRoad2)&&moveNum2!=1)
                    {
                        OpenOffMeshLink(backBlueOffMeshLink2Nm2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backBlueRay2))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(backBlueRoad3)&&moveNum1==1)
                    {
                        OpenOffMeshLink(backBlueOffMeshLink3M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backBlueRay3))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(backBlueRoad4)&&moveNum2==1)
                    {
                        OpenOffMeshLink(backBlueOffMeshLink4M2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backBlueRay4))
                        {
                            Move(11);
                        }
                    }
                    #endregion
                }
                #endregion
                break;
            case "left":
                #region leftCoordinate
                OpenTrigger(allLeftBlueRood);
                OpenTrigger(allLeftRedRood);
                
                if (transform.eulerAngles != leftAngle || transform.position != leftPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    #region walkable
                    // Left and right check the white colour before RepeatPoint, and unlike front
                    // and back they subtract no area bits.
                    if (!ContainRoad(allLeftBlueRood) && !ContainRoad(allLeftRedRood))
                    {
                        ChangeWhite();
                    }
                    #endregion

                    #region RepeatPoint
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    #endregion

                    #region Red
                    // There are two red sets: standing on leftRedRoad1 opens links and allows
                    // moves, while leftRedRoad2 only allows moves.
                    if (ContainRoad(leftRedRoad1))
                    {
                        OpenOffMeshLink(leftRedOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay1))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(leftRedRoad2)&&ContainColour(hitPosition, leftRedRay2))
                    {
                        Move(10);
                    }
                    #endregion

                    #region Blue
                    if (ContainRoad(leftBlueRoad1))
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    // The second left blue link set opens only after moveNum1 becomes 1.
                    if (ContainRoad(leftBlueRoad2) && moveNum1==1)
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink1M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay2))
                        {
                            Move(11);
                        }
                    }
                    #endregion
                }
                #endregion
                break;
            case "right":
                #region rightCoordinate
                OpenTrigger(allRightBlueRood);
                OpenTrigger(allRightRedRood);
                
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition)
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
                    #region walkable
                    if (!ContainRoad(allRightBlueRood) && !ContainRoad(allRightRedRood))
                    {
                        ChangeWhite();
                    }
                    #endregion

                    #region special

                    // Four special sets, each tied to one moveNum value, also turn the player
                    // white.
                    if (ContainRoad(rightSpecial1)&&moveNum1==0)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(rightSpecial2) && moveNum2 == 0)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(rightSpecial3)&&moveNum1==1)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(rightSpecial4)&&moveNum2==1)
                    {
                        ChangeWhite();
                    }

                    #endregion

                    #region RepeatPoint
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    #endregion

                    #region Red
                    if (ContainRoad(rightRedRoad1))
                    {
                        OpenOffMeshLink(rightRedOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay1))
                        {
                            Move(10);
                        }
                    }
                    #endregion

                    #region Blue
                    // rightBlueRoad1 applies before the first platform moves and rightBlueRoad2
                    // after; rightBlueRoad3 needs moveNum2 to be 1.
                    if (ContainRoad(rightBlueRoad1)&&moveNum1!=1)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink1NM1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay1))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad2)&&moveNum1==1)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink2M1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay2))
                        {
                            Move(11);
                        }
                    }
                    if (ContainRoad(rightBlueRoad3)&&moveNum2==1)
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink3M2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay3))
                        {
                            Move(11);
                        }
                    }
                    #endregion
                }
                #endregion
                break;
        }
        #endregion
    }

    #region rotate
    /// <summary>
    /// Works in two modes per frame: a one-finger drag orbits the view around target, and without a
    /// drag the yaw creeps toward the nearest multiple of 90 degrees.
    /// </summary>
    private void camerarotate()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float xOffset = Input.GetAxis("Mouse X");
                float yOffset = -Input.GetAxis("Mouse Y");
                // Yaw turns around world up through target by 2.5 degrees per axis unit; pitch
                // turns around the camera's own right axis.
                transform.RotateAround(target.transform.position, Vector3.up, xOffset * 2.5f);
                // From 0 to 75, pitch moves either way. Above 75 and up to 90, it moves only back
                // toward level; at 300 or more, looking up, it also moves only back toward level.
                // Any other pitch is left alone.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                    transform.RotateAround(target.transform.position, transform.right, yOffset * 2.5f);
                }
                else if (transform.eulerAngles.x > 75 && yOffset < 0 && transform.eulerAngles.x <= 90)
                {
                    transform.RotateAround(target.transform.position, transform.right, yOffset * 2.5f);
                }
                else if (transform.eulerAngles.x >= 300 && yOffset >= 0)
                {
                    transform.RotateAround(target.transform.position, transform.right, yOffset * 2.5f);
                }
                // The return skips the yaw snapping while a finger is dragging.
                return;
            }
        }
        //四个角度两个方向
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            // Each 45-degree band turns toward its nearer multiple of 90: yaw 30 turns down toward
            // 0, and yaw 60 turns up toward 90. With rotateSpeed 2, yaw 100 becomes 98 the next
            // frame.
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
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
    /// 转动view码，通过点击事件转换四种视角
    /// </summary>
    private void Status()
    {
        // Yaw bands are 45 to 135 for right, 135 to 225 for front, 225 to 315 for left, and 315
        // through 360 to 45 for back. Example: yaw 200 picks front. The pitch band matches the
        // snapping in camerarotate.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
                sceneNum = "back";
            }
            if (transform.eulerAngles.y < 360 && transform.eulerAngles.y >= 315)
            {
                sceneNum = "back";
            }
            if (transform.eulerAngles.y < 135 && transform.eulerAngles.y >= 45)
            {
                sceneNum = "right";
            }
        }
    }
    #endregion

    #region contain
    /// <summary>
    /// 判断他获取的RayCast是否碰到数组中对应的路，对应收获
    /// </summary>
    /// <param name="tf">获取的对应数组</param>
    /// <returns></returns>
    private bool ContainRoad(Transform[] tf)
    {
        // Null or empty arrays give false. The null check on hitColour keeps an array slot left
        // empty from matching when nothing is below the player.
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                if (hitColour.transform != null && hitColour.transform == t)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 判断获取的RaycastHit击中的Transform是否碰撞到特定颜色（用于判断移动）
    /// </summary>
    /// <param name="hit">运用的RaycastHit</param>
    /// <param name="tf">需要判断的Transform</param>
    /// <returns></returns>
    private bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        // Compares the given hit, in every call here the last click, against each entry; a null
        // array gives false.
        if (tf!=null)
        {
            foreach (Transform t in tf)
            {
                if (hit.transform == t)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region Trigger
    /// <summary>
    /// 打开碰撞体
    /// </summary>
    /// <param name="tf"></param>
    private void OpenTrigger(Transform[] tf)
    {
        // Every entry must carry a Collider; for an entry without one, GetComponent returns null
        // and the assignment throws.
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                t.GetComponent<Collider>().enabled = true;
            }
        }
    }
    /// <summary>
    /// 关闭Trigger
    /// </summary>
    /// <param name="tf"></param>
    private void CloseTrigger(Transform[] tf)
    {
        // Has the same precondition as OpenTrigger; it is called only for frontCloseObject.
        if (tf!=null)
        {
            foreach (Transform t in tf)
            {
                t.GetComponent<Collider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// 开启父物体下全部碰撞体
    /// </summary>
    /// <param name="tf"></param>
    private void OpenAllTrigger(Transform tf)
    {
        // tf must not be null; direct children without a Collider are skipped.
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).GetComponent<Collider>()!=null)
            {
                tf.GetChild(i).GetComponent<Collider>().enabled = true;
            }
        }
    }
    /// <summary>
    /// 关闭父物体下全部碰撞体
    /// </summary>
    /// <param name="tf"></param>
    private void CloseAllTrigger(Transform tf)
    {
        for (int i = 0; i < tf.childCount; i++)
        {
            if (tf.GetChild(i).GetComponent<Collider>() != null)
            {
                tf.GetChild(i).GetComponent<Collider>().enabled = false;
            }
        }
    }
    #endregion

    #region OffMeshLink
    /// <summary>
    /// 打开OffMeshLink
    /// </summary>
    /// <param name="offMeshLinkTF"></param>
    private void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        // Every entry needs an OffMeshLink. Links opened here stay open until the free view's
        // CloseAllOffMeshLink turns them off.
        if (offMeshLinkTF != null)
        {
            foreach (Transform t in offMeshLinkTF)
            {
                t.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }
    /// <summary>
    /// 关闭OffMeshLink
    /// </summary>
    /// <param name="offMeshLinkTF"></param>
    private void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform t in offMeshLinkTF)
            {
                t.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }
    private void CloseAllOffMeshLink(Transform tf)
    {
        OffMeshLink[] offMesh;
        // GetComponentsInChildren also returns a link on tf itself, and skips links on inactive
        // objects.
        offMesh = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink link in offMesh)
        {
            link.activated = false;
        }
    }
    #endregion

    #region Move
    /// <summary>
    /// 移动模板
    /// </summary>
    /// <param name="layerMaskNum">要移动上的楼层</param>
    private void Move(int layerMaskNum)
    {
        // road is the clicked object's pivot; if the release hit nothing, the previous target
        // stays in road.
        if (hitPosition.transform!=null)
        {
            road = hitPosition.transform.position;
        }
        //选择面板间移动
        if (layerMaskNum!=-1&&Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood, -1) && Input.GetMouseButtonUp(0) && hitRood.transform.gameObject.layer == layerMaskNum && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
        {
            // Reached when the tile under the player, found by a Linecast from 2 to 10 units
            // below, is on layer layerMaskNum, the button was released this frame, and a complete
            // path to road exists. A hold of 35 frames or fewer moves, so a 20-frame hold moves
            // and a 60-frame hold only clears MouseDownTime.
            if (MouseDownTime <= 35 && click.stime == 50)
            {
                PlaySanJiao();
                // The marker is shown at road before the agent is sent there.
                agent.SetDestination(road);
            }
            else
            {
                MouseDownTime = 0;
            }
        }
        else if (layerMaskNum == -1 && hitPosition.transform != null && Input.GetMouseButtonUp(0) && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete&&!ContainRoad(emptyCube))
        {
            // Free-view branch: any clicked object with a complete path, unless the player stands
            // on an emptyCube tile; the same hold limit and stime check apply.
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
    ///解决OffMeshLink问题
    /// </summary>
    private void OffMeshLinkTp()
    {
        // While the agent is on a link in a side view and the cooldown is 0, being within 5.5
        // units of either end completes the crossing at once and restarts the 10-frame cooldown.
        if (agent.isOnOffMeshLink && sceneNum!="freedom"&&time==0)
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
    #endregion

    #region RepeatPoint
    /// <summary>
    /// repeatPoint功能，转动时间自动将npc定点至repeatpoint
    /// </summary>
    /// <param name="tf"></param>
    private void RepeatPoint(Transform[] tf)
    {
        if (tf != null)
        {
            // With two entries only tf[1] triggers; with three or more, tf[1] or tf[2] does, and
            // later entries are ignored. The warp lands 4 units above tf[0].
            if (tf.Length > 0)
            {
                if (tf.Length <= 2)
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
    }
    #endregion

    /// <summary>
    /// NPC通过射线碰到的颜色改变颜色
    /// </summary>
    private void ChangeColour()
    {
        //遮挡代码
        if (!Physics.Linecast(mainCamera.position,transform.position,out hitPlayer, -1) || hitPlayer.transform.gameObject.layer != 8)
        {
            // Reached when the line from mainCamera to this object hits nothing or hits something
            // off layer 8; all three parts then drop to alpha 0.2. The colour branches below
            // assign full colours, so the fade only stays while the tile layer is not 9, 10 or 11.
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
        }

        // layerNum keeps the previous tile's layer when nothing is below.
        if (hitColour.transform!=null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        // Layer 9 shows white in front, layer 10 red and layer 11 blue, while the other two parts
        // take half-transparent colours.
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
    /// NPC使用环境光遮挡强制改为白色
    /// </summary>
    private void ChangeWhite()
    {
        // Overrides whatever ChangeColour or the fade set; the side views call it when the tile
        // underfoot does not count as a coloured road.
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }
    /// <summary>
    /// 自转模型转换
    /// </summary>
    private void RotateBaseMove()
    {
        // Each call moves rotateBase a fraction Time.deltaTime * 4 of the way to the state's
        // target, about 7 percent of what remains at 60 frames per second. When the rotation
        // compares equal to the target, the state advances and rotateAllow clears. On a blocking
        // tile, the handle animation plays instead, and both flags clear.
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    //Trigger自转容错
                    if (!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
                    {
                        // Coming from state 4, the base sits at toolRotation; it is swapped for
                        // the same-facing firstRotation before turning toward secondRotation.
                        if (rotateBase.rotation == toolRotation)
                        {
                            rotateBase.rotation = firstRotation;
                        }
                        if (rotateBase.rotation != secondRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4);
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
                    if (!ContainRoad(disRotate2) && !ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != thirdRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime * 4);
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
                    if (!ContainRoad(disRotate3) && !ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != forthRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime * 4);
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
                    if (!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != toolRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, toolRotation, Time.deltaTime * 4);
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
    /// 下降平台满足人形状时，自动降低满足下降的平台
    /// </summary>
    private void MoveDown()
    {
        // Runs only in the free view, and moves platforms only while the player stays on the
        // switch tile; stepping off leaves them where they are.
        if (hitColour.transform != null)
        {
            if (hitColour.transform == changeCube1)
            {
                // Steps are 1 unit per frame and not scaled by time, so a platform 20 units away
                // needs 20 frames. moveNum1 is set only after both moveBase1 and moveBase2 are
                // within 0.1 units of their points.
                if (Vector3.Distance(moveBase1.position, new Vector3(5, 30, -5)) >= 0.1f || Vector3.Distance(moveBase2.position, new Vector3(15, 10, -25)) >= 0.1f)
                {
                    moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(5, 30, -5), 1);
                    moveBase2.position = Vector3.MoveTowards(moveBase2.position, new Vector3(15, 10, -25), 1);
                }
                else
                {
                    moveNum1 = 1;
                }
            }
            // changeCube2 drives moveBase3 alone and sets moveNum2 the same way.
            if (hitColour.transform == changeCube2)
            {
                if (Vector3.Distance(moveBase3.position, new Vector3(-5, 30, -15)) >= 0.1f)
                {
                    moveBase3.position = Vector3.MoveTowards(moveBase3.position, new Vector3(-5, 30, -15), 1);
                }
                else
                {
                    moveNum2 = 1;
                }
            }
        }
    }

    private void FinalTarget()
    {
        // Runs every frame the player stands on finalPoint, so the panel is shown and the file
        // rewritten on each of those frames.
        if (hitColour.transform!=null&&hitColour.transform==finalPoint)
        {
            // The file is Level.txt inside the data folder. The reader and the writer both use
            // this same path.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
            panel.SetActive(true);
            //读取level.txt
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");
            string json = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            // If the JSON is empty, FromJson returns null and the next line throws.
            Level save = JsonUtility.FromJson<Level>(json);
            save.level12 = 1;//更新level.txt
            // Only level12 changes; the other Level fields are written back as they were read.
            string jsonStr = JsonUtility.ToJson(save);
            // CreateText replaces the file's whole contents.
            StreamWriter sw = file.CreateText();
            sw.Write(jsonStr);
            sw.Close();
            sw.Dispose();
        }
    }

    string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }

    private void PlaySanJiao()
    {
        // Marks the destination: the marker is activated, placed 1 unit above road, and its
        // animation restarted.
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0,1,0);
        sanjiaoAnim.Play("标记");
    }
}

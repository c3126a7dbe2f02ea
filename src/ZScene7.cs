/*
 * Drives a puzzle level in which a NavMeshAgent moves the player across blocks, a camera rig
 * orbits the level, and a turning base changes which nav areas and links can be used. Each frame
 * Update reads the block under the player into hitColour, sets the agent's area mask from
 * rotateState, and turns the base while rotateAllow is set. On mouse release it casts the click
 * ray into hitPosition and hitHandle. A double click switches sceneNum between the free orbit and
 * one of four fixed side views, which Status picks from the camera yaw; the switch statement then
 * runs the free-view logic, or slides the rig to that view and, once it arrives, enables that
 * side's red-road triggers, links and layered click moves. Move turns hitPosition into a
 * destination, and FinalTarget records level completion in a JSON file when the player reaches
 * finalPoint.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class ZScene7 : MonoBehaviour
{
    /// <summary>
    /// The player object; Start reads its Line001 to Line003 child renderers, its Animation and its
    /// NavMeshAgent, so all of these must exist.
    /// </summary>
    public Transform player;
    /// <summary>
    /// Copies this rig's position and rotation every frame in Update, so it is moved only through
    /// this transform.
    /// </summary>
    public Transform playerCamera;
    /// <summary>
    /// Parent whose child colliders are switched off when a double click leaves the free view, and
    /// switched back on when the free view is restored.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Parent of the OffMeshLinks; in the free view every link under it is deactivated each frame.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    /// <summary>
    /// Turned about z in 90° steps by RotateBaseMove; its rotation is compared with the Quaternion
    /// fields below to tell when a step is done.
    /// </summary>
    public Transform rotateBase;
    /// <summary>
    /// Clicking it (found by the mouse-up raycast with layer mask 2) requests a base turn; its
    /// Animation plays when the turn is refused.
    /// </summary>
    public Transform rotatehandle;
    NavMeshAgent agent;
    /// <summary>
    /// Current view: "freedom" for the orbit, or "front", "back", "left" or "right" as set by
    /// Status; any other value runs no case in Update.
    /// </summary>
    string sceneNum;
    /// <summary>
    /// Sibling component polled every frame; its stime must equal 50 for a click to start a move,
    /// and Update sets it to 0 on a double click.
    /// </summary>
    MouseClick click;
    /// <summary>
    /// Rig position and angles saved on entering a side view and restored when a double click
    /// returns to the free view.
    /// </summary>
    Vector3 position;
    Vector3 angle;
    /// <summary>
    /// Frame countdown that stops at zero; OffMeshLinkTp acts only at zero and then sets it to 10,
    /// so link completions are at least ten frames apart and none happen in the first 50 frames.
    /// </summary>
    int time = 50;

    //自定义前后左右四个相机视角
    private float screenSpeed = 200f;
    /// <summary>
    /// screenSpeed is in units per second and this one in degrees per second for the MoveTowards
    /// side-view slides; for example, a 90° turn takes 1.2 s while a 70-unit move takes 0.35 s.
    /// </summary>
    private float screenSpeed1 = 75f;
    /// <summary>
    /// Each side has a target rig pose 70 units out and 20 up from the origin, with a yaw that
    /// faces the origin.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 20, 70);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same facing as backAngle, written as yaw 360; it is the target when the rig starts between
    /// 315 and 360, so that MoveTowards on raw Euler values turns the short way.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 20, -70);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(70, 20, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-70, 20, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);


    //设置导航区域层级
    int layerNum;
    /// <summary>
    /// NavMesh area bits: areaMask bit n enables area n, so 8, 16, 32 and 64 are areas 3 to 6, and
    /// allLayer (121) adds area 0.
    /// </summary>
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    private int allLayer = 8 + 16 + 32 + 64 + 1;


    //存储所有路移动的轨迹
    public Transform[] frontOffMeshlink = null;
    public Transform[] frontOffMeshlink1 = null;

    public Transform[] allFrontRedRood = null;
    public Transform[] frontRedRay = null;
    public Transform[] frontRedRoad = null;

    public Transform[] frontRedRay1 = null;
    public Transform[] frontRedRoad1 = null;

    public Transform[] frontCloseObject = null;

    public Transform[] frontRepeatPoint = null;

    public Transform[] frontSpecialCube = null;

    public Transform[] frontSpecial = null;

    public Transform[] frontSpecial1 = null;

    public Transform[] backOffMeshlink = null;
    public Transform[] backOffMeshlink1 = null;

    public Transform[] allBackRedRoad = null;
    public Transform[] backRedRay = null;
    public Transform[] backRedRoad = null;

    public Transform[] backRedRay1 = null;
    public Transform[] backRedRoad1 = null;

    public Transform[] backCloseObject = null;

    public Transform[] backRepeatPoint = null;

    public Transform[] rightOffMeshlink = null;
    public Transform[] rightOffMeshlink1 = null;

    public Transform[] rightRedRay = null;
    public Transform[] rightRedRoad = null;

    public Transform[] allRightRedRood = null;

    public Transform[] specialRightRedRood = null;

    public Transform[] rightRedRay1 = null;
    public Transform[] rightRedRoad1 = null;

    public Transform[] rightCloseObject = null;

    public Transform[] rightRepeatPoint = null;

    public Transform[] leftOffMeshlink = null;
    public Transform[] leftOffMeshlink1 = null;
    public Transform[] leftOffMeshlink2 = null;
    public Transform[] leftOffMeshlink3 = null;

    public Transform[] allLeftRedRood = null;
    public Transform[] leftRedRay = null;
    public Transform[] leftRedRoad = null;

    public Transform[] leftRedRay1 = null;
    public Transform[] leftRedRoad1 = null;

    public Transform[] leftRedRay2 = null;
    public Transform[] leftRedRoad2 = null;

    public Transform[] leftRedRay3 = null;
    public Transform[] leftRedRoad3 = null;

    public Transform[] leftCloseObject = null;

    public Transform[] leftRepeatPoint = null;

    public Transform[] disRotate1 = null;
    public Transform[] disRotate2= null;
    public Transform[] disRotate3 = null;
    public Transform[] disRotate4 = null;

    public Transform[] moveTrigger = null;

    /// <summary>
    /// Only slots 0 to 2 are filled, in Start, from the player's Line001 to Line003 children;
    /// ChangeColour and ChangeWhite tint these three.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Opaque and half-transparent versions of two tints used on the three line renderers.
    /// </summary>
    Color white = new Color(212f / 255, 191f / 255, 164f / 255, 1);
    Color whiteTransparent = new Color(212f / 255, 191f / 255, 164f / 255, 0.5f);
    Color red = new Color(229f / 255, 135f / 255, 128f / 255, 1);
    Color redTransparent = new Color(229f / 255, 135f / 255, 128f / 255, 0.5f);
    Color test = new Color(229f / 255, 112f / 255, 128f / 255, 1);

    /// <summary>
    /// Area mask rebuilt from rotateState every Update before it is given to the agent.
    /// </summary>
    int navLayer;

    Animation handleAnim;
    Animation rotatePointAnim;

    /// <summary>
    /// State of the base, from 1 to 4; each completed turn advances it by one, and 4 wraps to 1. It
    /// picks the agent's nav areas, which side links open, and which tagged blocks resolve to their
    /// child.
    /// </summary>
    int rotateState = 1;

    RaycastHit firstHitPosition;

    /// <summary>
    /// Frames the left button has been held; a release after more than 35 frames counts as a drag
    /// and starts no move.
    /// </summary>
    int MouseDownTime;

    /// <summary>
    /// Filled every frame by the downward linecast in Update with the block under the player; many
    /// checks in this class compare against it.
    /// </summary>
    RaycastHit hitColour;
    /// <summary>
    /// Set only on mouse release, by a raycast limited to layer mask 2, to detect clicks on the
    /// handle.
    /// </summary>
    RaycastHit hitHandle;

    /// <summary>
    /// Stays 0 until the repeat-point check has run once in the current side view; it is reset when
    /// a side view is entered.
    /// </summary>
    int repeatPointCount;

    /// <summary>
    /// rotateAllow 1 means a turn was requested and is in progress; animPlayAllow lets the
    /// refused-turn handle animation play once per request.
    /// </summary>
    private int rotateAllow;
    private int animPlayAllow;

    public Transform light;

    /// <summary>
    /// Pivot for every orbit and snap rotation in camerarotate.
    /// </summary>
    public Transform target;  //摄像机观察的目标

    /// <summary>
    /// Degrees per frame for the snap toward the nearest right-angle yaw; this value is not scaled
    /// by deltaTime.
    /// </summary>
    public float rotateSpeed;

    /// <summary>
    /// Targets for the state 1, 2, 3 and 4 turns are 90°, 180°, 270° and 360° about z; toolRotation
    /// ends a state-4 turn and is swapped for firstRotation at the next state-1 turn.
    /// </summary>
    private Quaternion firstRotation = Quaternion.Euler(0, 0, 0);
    private Quaternion secondRotation = Quaternion.Euler(0, 0, 90);
    private Quaternion thirdRotation = Quaternion.Euler(0, 0, 180);
    private Quaternion forthRotation = Quaternion.Euler(0, 0, 270);
    private Quaternion toolRotation = Quaternion.Euler(0, 0, 360);

    /// <summary>
    /// Second linecast under the player, from 2 to 10 units down, used by Move to test the layer of
    /// the block being stood on.
    /// </summary>
    RaycastHit hitRood;

    /// <summary>
    /// Block under the click ray; filled on mouse release and refilled by Move using the same ray.
    /// </summary>
    RaycastHit hitPosition;
    /// <summary>
    /// Built from the mouse position only on release, so it keeps pointing at the last clicked spot
    /// between clicks.
    /// </summary>
    Ray ray;

    NavMeshPath path;

    /// <summary>
    /// Destination chosen in Move from hitPosition; PlaySanJiao places its marker from this value,
    /// so it must be set first.
    /// </summary>
    Vector3 road;

    Animation anim;

    void Start()
    {
        // Start needs the player's children Line001 to Line003, each with a MeshRenderer, plus
        // Animation and NavMeshAgent components on the player.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();

        anim = player.GetComponent<Animation>();

        layerNum = 0;
        navLayer = 1;
        sceneNum = "freedom";
        // MouseClick is read from this same object.
        click = this.GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        // One NavMeshPath is reused by every CalculatePath call in Move.
        path = new NavMeshPath();

        handleAnim = rotatehandle.GetComponent<Animation>();

        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }

    public Transform mainCamera;

    RaycastHit hitPlayer;

    int rotateBaseMoveNum;


    public Transform changePoint;

    public Transform changeCube;

    public Transform finalPoint;

    public GameObject panel;

    public GameObject sanjiao;

    Animation sanjiaoAnim;

    void Update()
    {
        FinalTarget();//判断是否走到最后一个目的地，如果是，游戏第八章结束

        click.AllowMove();

        print(rotateState);


        print(sceneNum);
        //计算现在layerMask结果
        navLayer = allLayer;
        // Each state keeps area 0 plus one side. State 1 gives 121-32-16-64 = 9 (areas 0 and 3),
        // state 2 gives 17, state 3 gives 33 and state 4 gives 65. A state outside 1 to 4 leaves
        // the agent's mask unchanged.
        if (rotateState == 1)
        {
            navLayer = allLayer - rightLayer - backLayer - leftLayer;
            agent.areaMask = navLayer;
        }
        if (rotateState == 2)
        {
            navLayer = allLayer - rightLayer - leftLayer - frontLayer;
            agent.areaMask = navLayer;
        }
        if (rotateState == 3)
        {
            navLayer = allLayer - backLayer - frontLayer - leftLayer;
            agent.areaMask = navLayer;
        }
        if (rotateState == 4)
        {
            navLayer = allLayer - rightLayer - frontLayer - backLayer;
            agent.areaMask = navLayer;
        }

        anim.Play("菱形");//玩家动画

        // The line covers 1 to 10 units below the player's pivot on all layers; if nothing lies
        // there, hitColour.transform is null.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);//实时检测玩家下面的方块

        //相机位置及朝向和玩家实时绑定
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;

        //追光灯
        light.transform.position = transform.position;
        // The light sits on the rig and tilts 15° further down than it.
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);

        RotateBaseMove();//机械装置旋转基座，从rotateAllow为1开始执行

        // Held frames are counted before the press and release checks; on the press frame the
        // count is raised and then zeroed, so each hold starts from 0.
        if (Input.GetMouseButton(0))
        {
            MouseDownTime++;//计算鼠标按下时间
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Both casts run only on release and share one ray; hitPosition feeds Move, and
            // hitHandle is limited to layer mask 2, which is layer 1.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            Physics.Raycast(ray, out hitHandle, 1000, 2);

            if (hitHandle.transform != null && hitHandle.transform == rotatehandle)//判断是否鼠标点击到旋转把手上,让旋转基座动起来
            {
                // Starts a turn and arms the one-time refusal animation; RotateBaseMove has
                // already run this frame, so the turn begins on the next frame.
                rotateAllow = 1;
                animPlayAllow = 1;
            }
        }

        if (time != 0) //用来限制方块传送设计
        {
            time--;
        }

        if (click.DoubleClick())//所有地图观察
        {
            // Move accepts a click only while click.stime is 50.
            click.stime = 0;//取消寻路

            if (hitColour.transform != null)//快速移动到玩家正下方的方块处
            {
                // Turning the agent off and on drops its current path before it is sent to the
                // block it stands on, so a double click stops the player in place.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }

            if (sceneNum == "freedom")
            {
                // Lets the repeat-point check run again once the new view settles.
                repeatPointCount = 0;
                playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;//关闭双击后只显示第八层方块
                position = transform.position;
                angle = transform.eulerAngles;
                CloseAllTrigger(AllTrigerFather);//双击后关闭所有碰撞器的触发
                CloseTrigger(moveTrigger);
                // Status reads the current yaw and pitch to pick a side; it leaves sceneNum as
                // "freedom" when pitch is above 75 and up to 180.
                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    OpenAllTrigger(AllTrigerFather);
                    OpenTrigger(moveTrigger);
                }
            }
            else
            {
                playerCamera.GetComponent<Camera>().cullingMask = -1;//关闭双击后显示所有层方块
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);//双击后重新开启所有碰撞器的触发
                OpenTrigger(moveTrigger);
                // Restores the pose saved when the side view was entered.
                transform.position = position;
                transform.eulerAngles = angle;
            }
        }
        switch (sceneNum)
        {
            case "freedom":
                // In the free view, links stay off, lines are tinted by the block below, the rig
                // orbits or snaps, and clicks move the agent on any layer.
                CloseAllOffMeshLink(AllOffMeshLinkFather);//双击时关闭所有OffMeshLink
                ChangeColour();
                camerarotate();
                Move(-1);//单机时寻路
                break;

            case "front":
                // Each frame in a side view, that side's red-road colliders are switched back on,
                // because the double click turned off every collider under AllTrigerFather.
                OpenTrigger(allFrontRedRood);
                // The rig slides to the fixed front pose first, and the side logic runs only after
                // both position and angles match. A pitch reading above 180 (looking up, for
                // example 359) is set to 1, so MoveTowards on raw Euler values does not sweep
                // almost a full turn down to 0.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // Runs once per view entry, so a repeat point warps the player only if it is
                    // under them when the view settles.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }

                    // The lines go back to the plain tint when the player is off every front red
                    // road, or on one of these special blocks in the listed state.
                    if (ContainRoad(allFrontRedRood) == false)
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(frontSpecialCube) && rotateState == 4)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(frontSpecial) && rotateState == 2)
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(frontSpecial1) && rotateState == 1)
                    {
                        ChangeWhite();
                    }
                    // When the player stands on a front red road (state not 3), or on the second
                    // set (state 3), links near the player are finished. A click on the matching
                    // ray blocks then moves the agent, but only if the block under the player is
                    // on layer 10.
                    if (ContainRoad(frontRedRoad) && rotateState != 3)
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(frontRedRoad1) && rotateState == 3)
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay1))
                        {
                            Move(10);
                        }
                    }

                    if (rotateState != 1)//只有在前方机关没启动时打开传输门
                        OpenOffMeshLink(frontOffMeshlink);
                    else
                        CloseOffMeshLink(frontOffMeshlink);

                    // So the front view keeps frontOffMeshlink active in states 2 to 4 and
                    // frontOffMeshlink1 active only in state 3.
                    if (rotateState == 3)//关闭其他机关，打开当前机关的传输门
                        OpenOffMeshLink(frontOffMeshlink1);
                    else
                        CloseOffMeshLink(frontOffMeshlink1);
                }
                break;

            case "back":
                OpenTrigger(allBackRedRoad);
                // Same slide as the front view, but a starting yaw in [315, 360) targets
                // backAngle2 (360) instead of 0; for example, 340 turns +20° rather than -340°.
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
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
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint);
                        repeatPointCount = 1;
                    }

                    if (ContainRoad(allBackRedRoad) == false)
                    {
                        ChangeWhite();
                    }

                    if (ContainRoad(frontSpecialCube) && rotateState == 4)
                    {
                        ChangeWhite();
                    }

                    // Unlike the front view, these two road sets act in any rotateState.
                    if (ContainRoad(backRedRoad))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(backRedRoad1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay1))
                        {
                            Move(10);
                        }
                    }

                    // The back view activates backOffMeshlink only in state 2 and backOffMeshlink1
                    // only in state 1.
                    if (rotateState == 2)//只有在前方机关没启动时打开传输门
                        OpenOffMeshLink(backOffMeshlink);
                    else
                        CloseOffMeshLink(backOffMeshlink);

                    if (rotateState == 1)//关闭其他机关，打开当前机关的传输门
                        OpenOffMeshLink(backOffMeshlink1);
                    else
                        CloseOffMeshLink(backOffMeshlink1);
                }
                break;

            case "left":
                OpenTrigger(allLeftRedRood);
                // The left view only slides into place and resets the tint; it opens no links and
                // makes no click moves.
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
                    if (ContainRoad(allLeftRedRood) == false)
                    {
                        ChangeWhite();
                    }
                }
                break;

            case "right":
                OpenTrigger(allRightRedRood);
                // The right view runs its repeat-point check and tint reset, but opens no links
                // and makes no click moves.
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
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }

                    if (ContainRoad(allRightRedRood) == false)
                    {
                        ChangeWhite();
                    }
                }
                break;
        }
    }

    //单机自由观察视角
    void camerarotate()
    {
        // A one-finger drag orbits the rig around target by 2.5° per unit of mouse axis and then
        // returns; without a drag, the yaw is eased toward a side below.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float X = Input.GetAxis("Mouse X");
                float Y = -Input.GetAxis("Mouse Y");
                transform.RotateAround(target.transform.position, Vector3.up, X * 2.5f);
                // Pitch changes are limited: free between 0 and 75, above 75 (up to 90) only when
                // Y is negative, and at 300 or more only when Y is zero or positive. eulerAngles.x
                // reads 0 to 360, so the -1 bound acts as 0.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                    transform.RotateAround(target.transform.position, transform.right, Y * 2.5f);
                }
                else if (transform.eulerAngles.x > 75 && Y < 0 && transform.eulerAngles.x <= 90)
                {
                    transform.RotateAround(target.transform.position, transform.right, Y * 2.5f);
                }
                else if (transform.eulerAngles.x >= 300 && Y >= 0)
                {
                    transform.RotateAround(target.transform.position, transform.right, Y * 2.5f);
                }
                return;
            }
        }
        // When there is no drag and pitch is not in (75, 180], each frame turns the yaw by
        // rotateSpeed toward the nearer multiple of 90 in its 45° sector; for example, yaw 100
        // turns about Vector3.down and falls toward 90, while yaw 60 turns about Vector3.up and
        // rises toward 90.
        if (transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180)//限制抬头视角
        {
        }
        else
        {
            //安装旋转视角(8个方vi向共计8次旋转)
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 * 7 && transform.eulerAngles.y < 45 * 8)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 45 * 3)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 * 3 && transform.eulerAngles.y < 180)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 * 4 && transform.eulerAngles.y < 45 * 5)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 * 5 && transform.eulerAngles.y < 45 * 6)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 * 6 && transform.eulerAngles.y < 45 * 7)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
        }
    }


    //状态栏
    void Status()
    {
        // The sectors match the snap targets: yaw 135 to 225 is front, 225 to 315 is left, 315 to
        // 45 is back and 45 to 135 is right; for example, yaw 200 gives front. A pitch in (75,
        // 180] returns and keeps the current sceneNum.
        if (transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180)//限制抬头视角
        {
            return;
        }
        else
        {
            if (transform.eulerAngles.y < 45 * 5 && transform.eulerAngles.y >= 45 * 3)
            {
                sceneNum = "front";
            }
            if (transform.eulerAngles.y < 45 * 7 && transform.eulerAngles.y >= 45 * 5)
            {
                sceneNum = "left";
            }
            if ((transform.eulerAngles.y < 45 * 1 && transform.eulerAngles.y >= 0) || (transform.eulerAngles.y >= 45 * 7 && transform.eulerAngles.y < 45 * 8))
            {
                sceneNum = "back";
            }
            if (transform.eulerAngles.y < 45 * 3 && transform.eulerAngles.y >= 45 * 1)
            {
                sceneNum = "right";
            }
        }
    }



    //是否注视在红色路面上
    bool ContainRoad(Transform[] tf)
    {
        // Tests whether the block under the player (hitColour) is one of tf; a null array gives
        // false.
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                if (hitColour.transform == t)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as ContainRoad, but against a given hit; it is used with the clicked block.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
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

    //开启红路碰撞体触发
    void OpenTrigger(Transform[] tf)
    {
        // Each element needs a Collider component; only its enabled flag is changed.
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                t.GetComponent<Collider>().enabled = true;
            }
        }
    }

    //关闭红路碰撞体触发
    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                t.GetComponent<Collider>().enabled = false;
            }
        }
    }


    /// <summary>
    /// Covers colliders on tf itself and its active children; GetComponentsInChildren skips
    /// inactive objects by default.
    /// </summary>
    void OpenAllTrigger(Transform tf)
    {
        foreach (Collider w in tf.GetComponentsInChildren<Collider>())
        {
            w.enabled = true;
        }
    }

    void CloseAllTrigger(Transform tf)
    {
        foreach (Collider w in tf.GetComponentsInChildren<Collider>())
        {
            w.enabled = false;
        }
    }


    /// <summary>
    /// 打开OffMeshLink
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        // activated controls whether the agent may use each link; each element needs an
        // OffMeshLink component.
        if (offMeshLinkTF != null)
        {
            foreach (Transform tf in offMeshLinkTF)
            {
                tf.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }

    /// <summary>
    /// 关闭OffMeshLink
    /// </summary>
    void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform tf in offMeshLinkTF)
            {
                tf.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }

    /// <summary>
    /// 关闭所有OffMeshLink
    /// </summary>
    void CloseAllOffMeshLink(Transform tf)
    {
        // Runs every frame in the free view, so no link under this parent can be crossed there.
        foreach (OffMeshLink w in tf.GetComponentsInChildren<OffMeshLink>())
        {
            w.activated = false;
        }
    }

    //前后左右视角移动方块时的寻路（无法寻路的方块不能点击、、layerMaskNum为10时表示第十层，为-1时表示任意）
    void Move(int layerMaskNum)
    {
        // Both branches below resolve road the same way: a block tagged SpecialPosition3 in state
        // 4, or SpecialPosition2 in state 3, sends the agent to its first child, and any other
        // block sends it to the block itself. If hitPosition has no transform, road keeps its last
        // value.
        if (layerMaskNum == -1 && hitPosition.transform != null)
        {
            if (hitPosition.transform.CompareTag("SpecialPosition3") && rotateState == 4)
            {
                road = hitPosition.transform.GetChild(0).transform.position;//当方块上标记为SpecialPosition3时作出只有rotateState为4时寻路,road为子方块的position,以下同
            }
            else if (hitPosition.transform.CompareTag("SpecialPosition2") && rotateState == 3)
            {
                road = hitPosition.transform.GetChild(0).transform.position;
            }
            else
            {
                road = hitPosition.transform.position;//如果没有tag，road为方块位置
            }
        }
        if (layerMaskNum != -1 && hitPosition.transform != null)//层级化寻路
        {
            if (hitPosition.transform.CompareTag("SpecialPosition3") && rotateState == 4)
            {
                road = hitPosition.transform.GetChild(0).transform.position;//当方块上标记为SpecialPosition3时作出只有rotateState为4时寻路,road为子方块的position,以下同
            }
            else if (hitPosition.transform.CompareTag("SpecialPosition2") && rotateState == 3)
            {
                road = hitPosition.transform.GetChild(0).transform.position;
            }
            else
            {
                road = hitPosition.transform.position;//如果没有tag，road为方块位置
            }
        }

        // While the lever is turning, the agent keeps retargeting the block under the player so it
        // rides along with the moving base, while there is a block underneath.
        if (rotateAllow == 1 && hitColour.transform != null)//旋转时一直寻路
        {
            // Here the tag tested is SpecialPosition, which also redirects to the first child.
            if (hitColour.transform.tag == "SpecialPosition")
            {
                agent.SetDestination(hitColour.transform.GetChild(0).transform.position);
            }
            else
            {
                agent.SetDestination(hitColour.transform.position);
            }
        }

        // For the layered move used in side views, the player must stand on a block in layer
        // layerMaskNum within 2 to 10 units below, and the click ray must still hit something. The
        // Raycast refills hitPosition with the same ray after road was already taken from it.
        if (layerMaskNum != -1 && Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood, -1) &&
            Physics.Raycast(ray, out hitPosition, 1000, -1))//判断是否点击到寻路后的块,layerMask有输入时，判断是否点击到了该方块（如前视角点击10层后是否点击到了第10层的方块）
        {
            // The click counts only on the release frame, and only if a complete path to road
            // exists in the current area mask; for example, in state 1 (mask 9), a block reachable
            // only through area 5 fails.
            if (Input.GetMouseButtonUp(0) && hitRood.transform.gameObject.layer == layerMaskNum && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
            {
                    // A tap of at most 35 held frames with click.stime at 50 shows the marker and
                    // starts the move; a longer hold is treated as a drag and only resets the
                    // counter.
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

        // For the free-view move, any layer under the player is accepted, but hitPosition must
        // already hold a block from the release raycast.
        if (layerMaskNum == -1 && hitPosition.transform != null && Physics.Raycast(ray, out hitPosition, 1000, -1))//只要点击，layerMask输入-1时(单机视角下移动)
        {
            if (Input.GetMouseButtonUp(0) && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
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
    }

    //通过是否站在传输门附近判断是否传输
    void OffMeshLinkTp()
    {
        // Finishes the link the agent is on when the player is within 5.5 units of either end,
        // then waits ten frames through time; it acts only in a side view.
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

    //走到循环点直接传送回去
    void RepeatPoint(Transform[] tf)
    {
        // tf[0] is the return spot, and tf[1] (plus tf[2] when there are three or more entries)
        // are the trigger blocks; standing on a trigger warps the agent 4 units above tf[0].
        if (tf != null)
        {
            if (tf.Length >= 1)
            {
                if (tf.Length <= 2)
                {
                    if (tf[1] == hitColour.transform)
                    {
                        agent.Warp(tf[0].position + Vector3.up * 4);
                    }
                }
                else
                {
                    if (tf[1] == hitColour.transform || tf[2] == hitColour.transform)
                    {
                        agent.Warp(tf[0].position + Vector3.up * 4);
                    }
                }
            }
        }
    }


    //进入新视角颜色动态切换
    void ChangeColour()
    {

        // When the line from the main camera to the rig hits nothing, or hits something outside
        // layer 8, the three lines drop to alpha 0.2 and keep their RGB; the layer checks below
        // may then replace those colours.
        if (Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) == false || hitPlayer.transform.gameObject.layer != 8)
        {
            //将旋转杆隐藏（改为透明）以实现玩家能看到自己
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
            renderer[2].material.color = whiteTransparent;
        }

        if (layerNum == 10)
        {
            renderer[0].material.color = red;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
        }
    }

    //将箭头重置为无色
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    //机械底座动画
    void RotateBaseMove()
    {
        // A turn runs only while rotateAllow is 1, and it steps the base 90° further about z for
        // each state. If the player stands on that state's disRotate blocks or on any moveTrigger
        // block, the turn is refused: the handle animation plays once and the request ends without
        // changing rotateState.
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (ContainRoad(disRotate1) == false && ContainRoad(moveTrigger) == false)
                    {
                        // A state-4 turn leaves the base at toolRotation (360°); here it is set
                        // back to 0° before the lerp toward 90° starts.
                        if (rotateBase.rotation == toolRotation)
                        {
                            rotateBase.rotation = firstRotation;
                        }
                        if (rotateBase.rotation != secondRotation)
                        {
                            // Lerp with t = deltaTime*4 closes that share of the remaining angle
                            // each frame (about 6.7% at 60 fps) until Quaternion equality, which
                            // is approximate, reports the target; then the state advances and the
                            // request ends.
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
                    if (ContainRoad(disRotate2) == false && ContainRoad(moveTrigger) == false)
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
                    if (ContainRoad(disRotate3) == false && ContainRoad(moveTrigger) == false)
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
                    if (ContainRoad(disRotate4) == false && ContainRoad(moveTrigger) == false)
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

    void FinalTarget()
    {
        // Runs every frame while the player is on finalPoint, so the panel is shown and the file
        // rewritten on each of those frames.
        if (hitColour.transform != null && hitColour.transform == finalPoint)
        {


            // Level.txt in persistentDataPath must already exist, because it is read before it is
            // overwritten; a missing file makes the StreamReader constructor throw.
            FileInfo newfile = new FileInfo(Application.persistentDataPath + "/Level.txt");

            //弹出提示界面
            panel.SetActive(true);

            StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");
            string json = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();


            Level level = JsonUtility.FromJson<Level>(json);
            // level8 is set to 1, and the whole object is serialized back; CreateText replaces the
            // file's earlier content with this JSON.
            level.level8 = 1;


            string jsonStr = JsonUtility.ToJson(level);
            StreamWriter sw = newfile.CreateText();
            sw.Write(jsonStr);
            sw.Close();
            sw.Dispose();
        }
    }

    string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }

    /// <summary>
    /// Shows the marker one unit above road and plays its animation; Move calls it just before
    /// SetDestination with the same road.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road+new Vector3(0,1,0);
        sanjiaoAnim.Play("标记");
    }

}

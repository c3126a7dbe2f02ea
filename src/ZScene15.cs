/*
 * Runs one puzzle level with three moving parts: a camera rig that orbits a target, a NavMesh
 * player that moves when the user clicks coloured cubes, and a base that turns through four fixed
 * orientations. Each frame Update rebuilds the agent's area mask from rotateState, moveNum1 and
 * the current view. It then casts a line under the player into hitColour to find the cube the
 * player stands on, and switches on sceneNum. In the free view the rig can be dragged and its yaw
 * snaps to quarter turns; a double-click locks it to the front, back, left or right pose that
 * Status picks, and a second double-click restores the saved free pose. In a side pose, colliders
 * and off-mesh links are opened per side and per rotateState, and Move only sends the agent when
 * the clicked cube is listed for the road the player stands on.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;
public class ZScene15 : MonoBehaviour
{
    /// <summary>
    /// Frame countdown used as a cooldown by OffMeshLinkTp. Update lowers it by one per frame until
    /// it reaches 0, and each completed link sets it back to 10. It starts at 50, so no link can be
    /// completed during the first 50 frames.
    /// </summary>
    private int time = 50;
    public Transform player;
    public Transform playerCamera;
    /// <summary>
    /// Parent whose direct children's colliders CloseAllTrigger and OpenAllTrigger switch off and
    /// on together. AllOffMeshLinkFather is the root that CloseAllOffMeshLink searches for links.
    /// </summary>
    public Transform AllTrigerFather;
    public Transform AllOffMeshLinkFather;
    public Transform rotateBase;
    /// <summary>
    /// A mouse release over this transform's collider sets rotateAllow and animPlayAllow in Update.
    /// Its Animation plays when RotateBaseMove refuses a turn.
    /// </summary>
    public Transform rotatehandle;
    private NavMeshAgent agent;
    /// <summary>
    /// Current view: "freedom" for the draggable orbit, or "front", "back", "left" or "right" once
    /// a side pose is chosen. Update switches on this string, so any new value needs its own case
    /// there.
    /// </summary>
    private string sceneNum;
    private MouseClick click;
    /// <summary>
    /// Rig pose saved when the free view is left and restored when a double-click returns to it.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;
    /// <summary>
    /// Set to 1 by a release on rotatehandle. While it is 1, RotateBaseMove turns the base and Move
    /// keeps re-targeting the agent to the cube under it. It goes back to 0 when the turn finishes
    /// or is refused.
    /// </summary>
    private int rotateAllow;
    private int animPlayAllow;
    /// <summary>
    /// Side-pose transition speeds: units per second for position and degrees per second for Euler
    /// angles, both multiplied by Time.deltaTime.
    /// </summary>
    private float screenSpeed = 200;
    private float screenSpeed1 = 75;


    /// <summary>
    /// Fixed rig poses for the side views. Each side case in Update moves the rig toward its pair
    /// until both angle and position match.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 15, 100);

    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same orientation as backAngle, but written with yaw 360. It is the target when the rig's yaw
    /// lies in [315, 360), so MoveTowards raises yaw toward 360 instead of sweeping down through
    /// 180 to reach 0.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 15, -100);

    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(100, 15, 0);

    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-100, 15, 0);

    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);

    /// <summary>
    /// Base orientations for rotateState 1 to 4, each 90 degrees more pitch about the same yaw.
    /// toolRotation (pitch 360) is the same orientation as firstRotation; it is the end target of
    /// state 4 and is swapped back before the next cycle.
    /// </summary>
    private Quaternion firstRotation = Quaternion.Euler(0, 90, 0);
    private Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
    private Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
    private Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
    private Quaternion toolRotation = Quaternion.Euler(360, 90, 0);

    /// <summary>
    /// Which of the four base orientations is current; it cycles 1, 2, 3, 4, 1. It selects the
    /// NavMesh areas in Update and decides which roads and special cubes apply in each side view.
    /// </summary>
    private int rotateState = 1;




    /// <summary>
    /// NavMesh area bits combined into navLayer. Update adds each bit at most once per frame, so
    /// plain + and - act as setting and clearing bits; adding the same bit twice would carry into
    /// the next area.
    /// </summary>
    private int walkable = 1;
    private int frontLayer = 1 << 3;
    private int backLayer = 1 << 4;
    private int rightLayer = 1 << 5;
    private int leftLayer = 1 << 6;
    private int together = 1 << 7;
    private int empty = 1 << 8;
    private int move = 1 << 9;
    private int special = 1 << 10;
    private int allLayer = 2041;
    /// <summary>
    /// Area mask given to agent.areaMask. Update rebuilds it from scratch every frame.
    /// </summary>
    private int navLayer;

    /// <summary>
    /// Cubes on which double-clicks and free-view clicks are ignored. Update re-enables their
    /// colliders every frame.
    /// </summary>
    public Transform[] emptyCube;

    /// <summary>
    /// Per-side arrays, as the code uses them. The all* arrays hold every road collider of that
    /// side. *Road* cubes are where the player must stand, and *Ray* cubes are the click targets
    /// checked for that road. *OffMeshLink* arrays are links opened for that road, *CloseObject*
    /// colliders are disabled on arrival, *RepeatPoint* arrays feed RepeatPoint, and *Special*
    /// cubes force white lines under a condition.
    /// </summary>
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;
    public Transform[] frontRedOffMeshLink1R1;
    public Transform[] frontBlueOffMeshLink1R2;
    public Transform[] frontRedRay1R1;
    public Transform[] frontRedRoad1R1;
    public Transform[] frontBlueRay1R2;
    public Transform[] frontBlueRoad1R2;
    public Transform[] frontBlueRay2;
    public Transform[] frontBlueRoad2;
    public Transform[] frontBlueRay3;
    public Transform[] frontBlueRoad3;
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;
    public Transform[] frontSpecial1;
    public Transform[] frontSpecial2;
    public Transform[] frontSpecial3;
    public Transform[] frontSpecial4;

    public Transform[] allBackBlueRoad;
    public Transform[] allBackRedRoad;
    public Transform[] backBlueOffMeshLink1R3;
    public Transform[] backRedOffMeshLink1R4;
    public Transform[] backRedRay1R4;
    public Transform[] backRedRoad1R4;
    public Transform[] backRedRay2;
    public Transform[] backRedRoad2;
    public Transform[] backBlueRay1R3;
    public Transform[] backBlueRoad1R3;
    public Transform[] backBlueRay2;
    public Transform[] backBlueRoad2;
    public Transform[] backBlueRay3;
    public Transform[] backBlueRoad3;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint1;
    public Transform[] backSpecialPoint;

    public Transform[] allRightRedRood;
    public Transform[] allRightBlueRood;
    public Transform[] rightRedOffMeshLink1R4;
    public Transform[] rightRedOffMeshLink2;
    public Transform[] rightBlueOffMeshLink1R3;
    public Transform[] rightRedRay1R4;
    public Transform[] rightRedRoad1R4;
    public Transform[] rightRedRay2;
    public Transform[] rightRedRoad2;
    public Transform[] rightBlueRay1R3;
    public Transform[] rightBlueRoad1R3;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint1;
    public Transform[] rightSpecial1;

    public Transform[] allLeftRedRood;
    public Transform[] allLeftBlueRood;
    public Transform[] leftBlueOffMeshlink1R3;
    public Transform[] leftBlueRay1R3;
    public Transform[] leftBlueRoad1R3;
    public Transform[] leftBlueRay2;
    public Transform[] leftBlueRoad2;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint1;
    public Transform[] leftSpecial1;
    public Transform[] leftSpecial2;
    public Transform specialCube;

    /// <summary>
    /// Cubes that block a base turn. While the player stands on the disRotate array for the current
    /// rotateState, or on any rotateTrigger cube, RotateBaseMove refuses the turn.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] rotateTrigger;

    private Animation handleAnim;
    private Animation rotatePointAnim;

    /// <summary>
    /// hitColour is refreshed every frame by the line cast under the player. Its transform is the
    /// cube the player stands on, and ContainRoad, RepeatPoint, ChangeColour, MoveDown and
    /// FinalTarget all read it.
    /// </summary>
    private RaycastHit firstHitPosition;
    private Transform hitPostionTf;

    /// <summary>
    /// Number of frames the left button has been held. It resets to 0 on press, so on release it
    /// holds the press length; Move treats 35 frames or fewer as a click.
    /// </summary>
    private int MouseDownTime = 0;
    private RaycastHit hitColour;
    private RaycastHit hitHandle;

    /// <summary>
    /// Stays 0 until RepeatPoint has run once in the current side view. It is reset when a
    /// double-click enters a side view from the free view.
    /// </summary>
    private int repeatPointCount = 0;

    /// <summary>
    /// Line renderers of the player. Start fills indexes 0 to 2 from the children Line001 to
    /// Line003, and only those three are read.
    /// </summary>
    private MeshRenderer[] renderer = new MeshRenderer[5];

    public Transform light;

    /// <summary>
    /// Pivot point that camerarotate orbits the rig around.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Degrees per frame for the automatic yaw snap in camerarotate; not multiplied by
    /// Time.deltaTime.
    /// </summary>
    public float rotateSpeed;

    private RaycastHit hitRood;
    /// <summary>
    /// hitPosition is the object under the mouse at the last left-button release. It is never
    /// cleared, so later frames keep reusing the last click.
    /// </summary>
    private RaycastHit hitPosition;
    private Ray ray;
    private NavMeshPath path;
    /// <summary>
    /// Destination that Move computes from hitPosition. It keeps its old value when the last click
    /// hit nothing.
    /// </summary>
    private Vector3 road;

    private Color white = new Color(212f / 255f, 191f / 255f, 164f / 255f, 1);
    private Color whiteTransparent = new Color(212f / 255f, 191f / 255f, 164f / 255f, 0.5f);
    private Color red = new Color(229f / 255f, 135f / 255f, 128f / 255f, 1);
    private Color redTransparent = new Color(229f / 255f, 135f / 255f, 128f / 255f, 0.5f);
    private Color blue = new Color(26f / 255f, 119f / 255f, 149f / 255f, 1);
    private Color blueTransparent = new Color(26f / 255f, 119f / 255f, 149f / 255f, 0.5f);

    private Animation anim;
    /// <summary>
    /// Physics layer of the last cube found under the player. It keeps its value on frames when the
    /// line cast hits nothing.
    /// </summary>
    private int layerNum;

    public Transform mainCamera;
    private RaycastHit hitPlayer;

    public Transform changeCube1;
    public Transform moveBase1;
    /// <summary>
    /// Becomes 1 once MoveDown has brought moveBase1 to its end point. It then adds the move area
    /// to the mask, and this class never sets it back to 0.
    /// </summary>
    private int moveNum1 = 0;

    public Transform finalPoint;
    public GameObject panel;
    public GameObject sanjiao;
    private Animation sanjiaoAnim;

    /// <summary>
    /// Caches the components that Update reads without null checks, so Start has to run first. It
    /// expects player children named Line001, Line002 and Line003.
    /// </summary>
    void Start()
    {
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;
        navLayer = walkable;
        sceneNum = "freedom";
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        handleAnim = rotatehandle.GetComponent<Animation>();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }
    /// <summary>
    /// Runs the level each frame in a fixed order: finish check, mask rebuild, ground probe, rig
    /// following, input sampling, double-click toggle, then the per-view switch.
    /// </summary>
    void Update()
    {

        FinalTarget();//最终点
                      //寻路的接触面,每打开一次trigger都要添加，关闭一次就要删
        click.AllowMove();
        print(sceneNum);
        print(rotateState);
        // Starts from walkable (1) + empty (256) + leftLayer (64) = 321. For rotateState 2 this
        // becomes 321 + 8 + 1024 = 1353. For rotateState 3 in the back view it is 321 + 128 + 16 -
        // 64 = 401.
        navLayer = walkable + empty + leftLayer;
        if (rotateState == 1)
        {
            navLayer = navLayer + together;
        }
        if (rotateState == 2)
        {
            navLayer=navLayer+frontLayer+special;
        }
        if (rotateState == 3)
        {
            navLayer = navLayer + together;
        }
        if(rotateState==3)
        {
            if(sceneNum == "left"|| sceneNum=="right" || sceneNum=="back")
            navLayer = navLayer + backLayer;
        }
        if (rotateState == 4)
        {
            navLayer = navLayer + rightLayer + special;
        }
        // The move area opens only after the moving base has arrived.
        if (moveNum1 == 1)
        {
            navLayer = navLayer + move;
        }
        // The back view drops leftLayer. Subtracting is valid only because leftLayer was added
        // unconditionally above.
        if (sceneNum == "back")
        {
            navLayer = navLayer - leftLayer;
        }
        agent.areaMask = navLayer;
        // Turns emptyCube colliders back on every frame, so the ground probe and
        // ContainRoad(emptyCube) can detect them.
        OpenTrigger(emptyCube);
        anim.Play("菱形");
        // Line cast from 1 to 20 units below the player; the first collider hit counts as the cube
        // the player stands on. When nothing is hit, hitColour.transform is null.
        Physics.Linecast(player.transform.position - 1f * Vector3.up, player.transform.position - 20f * Vector3.up, out hitColour);//射线检测当前位置的颜色，根据颜色返回值选择轨迹移动
                                                                                                                                 //摄像机跟随
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        //灯光跟随
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);
        //鼠标输入
        if (Input.GetMouseButton(0))
        {           
            // Counts held frames. On the press frame the increment runs first and the reset below
            // sets the count back to 0.
            MouseDownTime = MouseDownTime + 1;
        }
        if(Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // On release, records what lies under the pointer. hitPosition feeds Move and the
            // ContainColour checks; hitHandle only decides whether the handle was clicked.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            Physics.Raycast(ray, out hitHandle, 1000, -1);
            if (hitHandle.transform != null)
            {
                if (hitHandle.transform == rotatehandle)
                {
                    // A click on the handle requests one base turn and allows one refusal
                    // animation.
                    rotateAllow = 1;
                    animPlayAllow = 1;
                }
            }
        }


        // Cooldown tick for OffMeshLinkTp; it stops at 0.
        if (time != 0)
        {
            time = time - 1;
        }


        // Double-clicks do nothing while the player stands on an emptyCube.
        if (click.DoubleClick() && !ContainRoad(emptyCube))//双击后要执行的操作
        {
            // click.stime is set to 0 here, and Move only accepts a click while it equals 50.
            click.stime = 0;
            if (hitColour.transform != null && hitColour.transform != specialCube)
            {
                // Turning the agent off and on, then targeting the cube under the player, stops it
                // where it stands. This stop is skipped when the player stands on specialCube.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
            if (sceneNum == "freedom")
            {
                repeatPointCount = 0;
                // Culling mask 256 is 1 << 8, which draws only layer 8 while a side is chosen. The
                // branch below restores -1 if no side is picked.
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                // Free pose saved before a side view moves the rig; the else branch restores it.
                position = transform.position;
                angle = transform.eulerAngles;
                CloseAllTrigger(AllTrigerFather);
                // Status is skipped while a base turn is pending, so a double-click during a turn
                // keeps the free view.
                if (rotateAllow == 0)
                {
                    Status();
                }
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    OpenAllTrigger(AllTrigerFather);
                }

            }
            else
            {
                // Leaving a side view restores full culling, every trigger and the saved free pose
                // in the same frame.
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                transform.position = position;
                transform.eulerAngles = angle;
            }
        }

        // Each side case first moves the rig toward its fixed pose and breaks. The road logic runs
        // only on frames where the pose already matches.
        switch (sceneNum)
        {
            case "freedom"://默认界面（转动视角）
                // The free view never walks on empty areas. Subtracting is valid because empty was
                // added unconditionally at the top of Update; for example, rotateState 1 gives 321
                // + 128 - 256 = 193.
                navLayer = navLayer - empty;
                agent.areaMask = navLayer;
                // Every off-mesh link under AllOffMeshLinkFather is switched off in the free view.
                // The side views reopen only the links their road and rotateState allow.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                RotateBaseMove();//基座旋转
                MoveDown();
                // Passing -1 tells Move to skip the standing-layer check and instead refuse clicks
                // while the player is on an emptyCube.
                Move(-1);
                break;

            case "front":
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // A pitch above 180 is a small upward tilt stored as, for example, 350.
                    // Setting it to 1 stops MoveTowards on the Euler values from travelling from
                    // 350 down through 180 to 0.
                    if (transform.eulerAngles.x > 180f)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // MoveTowards lands exactly on its target and never overshoots, so the pose
                    // check above eventually passes.
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                    break;
                }
                else
                {
                    // Disabled on arrival in the front view, so the ground probe and click
                    // raycasts pass through these objects.
                    CloseTrigger(frontCloseObject);
                    // RepeatPoint runs once per visit; repeatPointCount stays 1 until a
                    // double-click enters a side view again.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    // Standing off every road of this side turns the lines white.
                    if (!ContainRoad(allFrontRedRood) && !ContainRoad(allFrontBlueRood))
                    {
                        ChangeWhite();
                    }
                    // The special cubes turn the lines white only under their own condition. For
                    // example, frontSpecial4 does so in every rotateState except 4, and
                    // frontSpecial1 only once moveNum1 is 1.
                    if (ContainRoad(frontSpecial1))
                    {
                        if (moveNum1 == 1)
                        {
                            ChangeWhite();
                        }
                    }
                    if (ContainRoad(frontSpecial2))
                    {
                        if (rotateState == 4)
                        {
                            ChangeWhite();
                        }

                    }
                    if (ContainRoad(frontSpecial3))
                    {
                        if (rotateState == 1)
                        {
                            ChangeWhite();
                        }
                    }
                    if (ContainRoad(frontSpecial4))
                    {
                        if(rotateState!=4)
                        {
                            ChangeWhite();
                        }
                    }
                    // Road blocks follow one pattern. The player must stand on the road cube and
                    // rotateState must match; the road's links open, a link in progress may
                    // complete, and a click on a listed cube calls Move with the layer the player
                    // must stand on (10 for red, 11 for blue, matching ChangeColour).
                    if (ContainRoad(frontRedRoad1R1))
                    {
                        if (rotateState == 1)
                        {
                            OpenOffMeshLink(frontRedOffMeshLink1R1);
                            OffMeshLinkTp();
                            // hitPosition holds the last release, so this check also passes on
                            // frames after the click; Move itself still waits for a mouse-up
                            // frame.
                            if (ContainColour(hitPosition, frontRedRay1R1))
                            {
                                Move(10);
                            }
                        }
                    }
                    if (ContainRoad(frontBlueRoad1R2))
                    {
                        if (rotateState == 2)
                        {
                            OpenOffMeshLink(frontBlueOffMeshLink1R2);
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, frontBlueRay1R2))
                            {
                                Move(11);
                            }
                        }
                    }
                    if (ContainRoad(frontBlueRoad2))
                    {
                        // frontBlueRoad2 and frontBlueRoad3 split the states between them: road 2
                        // works in states 1 and 3, road 3 in states 2 and 4.
                        if (rotateState == 1 || rotateState == 3)
                        {
                            print(2);
                            if (ContainColour(hitPosition, frontBlueRay2))
                            {
                                Move(11);
                            }
                        }
                    }
                    if (ContainRoad(frontBlueRoad3))
                    {
                        if (rotateState != 1 && rotateState != 3)
                        {
                            print(3);
                            if (ContainColour(hitPosition, frontBlueRay3))
                            {
                                Move(11);
                            }
                        }
                    }
                    break;
                }
            case "back":
                OpenTrigger(allBackBlueRoad);
                OpenTrigger(allBackRedRoad);
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180f)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // A yaw in [315, 360) is raised toward 360 through backAngle2 rather than
                    // lowered the long way round to 0.
                    if (transform.eulerAngles.y >= 315f && transform.eulerAngles.y < 360)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle2, screenSpeed1 * Time.deltaTime);
                        break;
                    }
                    else
                    {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle, screenSpeed1 * Time.deltaTime);
                        break;
                    }
                }
                else
                {
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    if (!ContainRoad(allBackBlueRoad) && !ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    // backSpecialPoint turns the lines white only in rotateState 1.
                    if (ContainRoad(backSpecialPoint))
                    {
                        if (rotateState == 1)
                        {
                            ChangeWhite();
                        }
                    }
                    if (ContainRoad(backRedRoad1R4))
                    {
                        if (rotateState == 4)
                        {
                            OpenOffMeshLink(backRedOffMeshLink1R4);
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, backRedRay1R4))
                            {
                                Move(10);
                            }
                        }
                    }
                    // backRedRoad2 applies in every rotateState.
                    if (ContainRoad(backRedRoad2))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay2))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(backBlueRoad1R3))
                    {
                        if (rotateState == 3)
                        {
                            OpenOffMeshLink(backBlueOffMeshLink1R3);
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, backBlueRay1R3))
                            {
                                Move(11);
                            }
                        }
                    }
                    // backBlueRoad2 and backBlueRoad3 split the states between them: road 2 works
                    // in states 2 to 4, road 3 only in state 1.
                    if (ContainRoad(backBlueRoad2))
                    {
                        if (rotateState != 1)
                        {
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, backBlueRay2))
                            {
                                Move(11);
                            }
                        }
                    }
                    if (ContainRoad(backBlueRoad3))
                    {
                        if (rotateState == 1)
                        {
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, backBlueRay3))
                            {
                                Move(11);
                            }
                        }
                    }
                    break;
                }
            case "left":
                OpenTrigger(allLeftBlueRood);
                OpenTrigger(allLeftRedRood);
                if (transform.eulerAngles != leftAngle || transform.position != leftPosition)
                {
                    if (transform.eulerAngles.x > 180f)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                    break;
                }
                else
                {
                    if (!ContainRoad(allLeftBlueRood) && !ContainRoad(allLeftRedRood))
                    {
                        ChangeWhite();
                    }
                    // leftSpecial1 turns the lines white only after the moving base has arrived;
                    // leftSpecial2 does so only in rotateState 1.
                    if (ContainRoad(leftSpecial1))
                    {
                        if (moveNum1 == 1)
                        {
                            ChangeWhite();
                        }
                    }
                    if (ContainRoad(leftSpecial2))
                    {
                        if (rotateState == 1)
                        {
                            ChangeWhite();
                        }
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    if (ContainRoad(leftBlueRoad1R3))
                    {
                        if (rotateState == 3)
                        {
                            OpenOffMeshLink(leftBlueOffMeshlink1R3);
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, leftBlueRay1R3))
                            {
                                Move(11);
                            }
                        }
                    }
                    // leftBlueRoad2 applies in every rotateState and opens no links.
                    if (ContainRoad(leftBlueRoad2))
                    {
                        if (ContainColour(hitPosition, leftBlueRay2))
                        {
                            Move(11);
                        }
                    }
                    break;
                }
            case "right":
                OpenTrigger(allRightBlueRood);
                OpenTrigger(allRightRedRood);
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition)
                {
                    if (transform.eulerAngles.x > 180f)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, rightPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
                    break;
                }
                else
                {
                    if (!ContainRoad(allRightBlueRood) && !ContainRoad(allRightRedRood))
                    {
                        ChangeWhite();
                    }
                    // rightSpecial1 turns the lines white only in rotateState 2.
                    if (ContainRoad(rightSpecial1))
                    {
                        if (rotateState == 2)
                        {
                            ChangeWhite();
                        }
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    if (ContainRoad(rightRedRoad1R4))
                    {
                        if (rotateState == 4)
                        {
                            OpenOffMeshLink(rightRedOffMeshLink1R4);
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, rightRedRay1R4))
                            {
                                Move(10);
                            }
                        }
                    }
                    // rightRedRoad2 opens its own links in every rotateState.
                    if (ContainRoad(rightRedRoad2))
                    {
                        OpenOffMeshLink(rightRedOffMeshLink2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay2))
                        {
                            Move(10);
                        }
                    }
                    if (ContainRoad(rightBlueRoad1R3))
                    {
                        if (rotateState == 3)
                        {
                            OpenOffMeshLink(rightBlueOffMeshLink1R3);
                            OffMeshLinkTp();
                            if (ContainColour(hitPosition, rightBlueRay1R3))
                            {
                                Move(11);
                            }
                        }
                    }
                    break;
                }
            // Status never sets "top", so this case is reached only if sceneNum is set to it
            // elsewhere.
            case "top":
                break;
        }
    }

    /// <summary>
    /// Orbits the rig around target. A single moving touch drags yaw and pitch and then returns;
    /// otherwise the yaw drifts toward the nearest quarter turn.
    /// </summary>
    void camerarotate() //相机围绕中心点旋转
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // Touch drags are read through the Mouse X and Mouse Y axes, and each axis unit
                // becomes 2.5 degrees of rotation.
                float mouseX = Input.GetAxis("Mouse X");
                float mouseY = -Input.GetAxis("Mouse Y");
                //左右滑动
                transform.RotateAround(target.transform.position, Vector3.up, mouseX * 2.5f);
                //上下滑动
                if (transform.eulerAngles.x <= 75f && transform.eulerAngles.x >= -1F)
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
                }
                else if (transform.eulerAngles.x > 75f && mouseY < 0 && transform.eulerAngles.x <= 90f)
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
                }
                else if (transform.eulerAngles.x >= 300f && mouseY >= 0)
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
                }
                return;
            }
        }
        //自转功能
        if (transform.eulerAngles.x > 75f && transform.eulerAngles.x <= 180f)
        {

        }
        else
        {
            // Each 45-degree band turns toward its nearest multiple of 90 by rotateSpeed per
            // frame; Vector3.down lowers yaw and Vector3.up raises it. For example, yaw 100 falls
            // toward 90, and yaw 330 rises toward 360.
            if (transform.eulerAngles.y < 45f && transform.eulerAngles.y >= 0f)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 315f && transform.eulerAngles.y < 360f)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 90f && transform.eulerAngles.y < 135f)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 135f && transform.eulerAngles.y < 180f)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 180f && transform.eulerAngles.y < 225f)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 225f && transform.eulerAngles.y < 270f)
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if (transform.eulerAngles.y >= 270f && transform.eulerAngles.y < 315f)
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
        }

    }
    /// <summary>
    /// Picks the side view from the rig's yaw: [135, 225) gives front, [225, 315) left, [315, 360)
    /// or [0, 45) back, and [45, 135) right. For example, yaw 200 gives "front". With pitch above
    /// 75 and up to 180 it returns early, and sceneNum stays "freedom".
    /// </summary>
    void Status()
    {
        if (transform.eulerAngles.x > 75f && transform.eulerAngles.x <= 180f)
        {
            return;
        }
        if (transform.eulerAngles.y < 225f && transform.eulerAngles.y >= 135f)
        {
            sceneNum = "front";
        }
        if (transform.eulerAngles.y < 315f && transform.eulerAngles.y >= 225f)
        {
            sceneNum = "left";
        }
        if ((transform.eulerAngles.y < 45f && transform.eulerAngles.y >= 0f) || (transform.eulerAngles.y >= 315f && transform.eulerAngles.y < 360f))
        {
            sceneNum = "back";
        }
        if (transform.eulerAngles.y < 135f && transform.eulerAngles.y >= 45)
        {
            sceneNum = "right";
        }
    }
    /// <summary>
    /// Returns true when the cube under the player (hitColour) is in tf. It returns false for a
    /// null array or when the probe hit nothing. Every road, special and blocking check goes
    /// through this method.
    /// </summary>
    bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                if (hitColour.transform != null)
                {
                    if (hitColour.transform == i)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same test as ContainRoad, but on the hit passed in. Update passes hitPosition to ask whether
    /// the last click landed on one of tf.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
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
    /// Enables the Collider on each element; every element must carry a Collider.
    /// </summary>
    void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                i.GetComponent<Collider>().enabled = true;
            }
        }

    }
    /// <summary>
    /// Disables the colliders, so the ground probe and click raycasts pass through these objects.
    /// </summary>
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
    /// Touches only the direct children of tf, and skips children that have no Collider.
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
    /// <summary>
    /// Called when a double-click leaves the free view; the triggers reopen if no side is chosen or
    /// when the free view returns.
    /// </summary>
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
    /// Activates each link so the agent may path across it; every element must carry an
    /// OffMeshLink.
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
    /// <summary>
    /// Uses GetComponentsInChildren, so links on tf itself and on all its active descendants are
    /// switched off.
    /// </summary>
    void CloseAllOffMeshLink(Transform tf)
    {
        OffMeshLink[] links = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink i in links)
        {
            i.activated = false;
        }
    }
    /// <summary>
    /// Sends the agent to the last clicked point. road is the clicked object's position, or its
    /// first child's position when the object carries SpecialPosition (state 1), SpecialPosition1
    /// (state 2) or SpecialPosition2 (state 4). A positive layerMaskNum requires the object under
    /// the player to be on that layer; -1 instead refuses while on an emptyCube. Either way, the
    /// agent moves only on a mouse-up frame with a complete path.
    /// </summary>
    void Move(int layerMaskNum)
    {
        if (hitPosition.transform != null)
        {
            if (hitPosition.transform.CompareTag("SpecialPosition") && rotateState == 1)
            {
                road = hitPosition.transform.GetChild(0).transform.position;
            }
            else if (hitPosition.transform.CompareTag("SpecialPosition1") && rotateState == 2)
            {
                road = hitPosition.transform.GetChild(0).transform.position;
            }
            else if (hitPosition.transform.CompareTag("SpecialPosition2") && rotateState == 4)
            {
                road = hitPosition.transform.GetChild(0).transform.position;
            }
            else
                road = hitPosition.transform.position;
        }
        // While a base turn is pending, the agent is re-targeted every frame to the cube it stands
        // on, which holds it in place.
        if (rotateAllow == 1)
        {
            if (hitColour.transform != null)
            {
                agent.SetDestination(hitColour.transform.position);
            }
        }
        if (layerMaskNum != -1)
        {
            // Same downward probe as in Update, stored in hitRood.
            if (Physics.Linecast(player.transform.position - 1f * Vector3.up, player.transform.position - 20f * Vector3.up, out hitRood))
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (hitRood.transform.gameObject.layer == layerMaskNum)
                    {
                        if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                        {
                            // A press longer than 35 frames, or a click while click.stime is not
                            // 50, counts as a drag: the counter is zeroed and nothing moves.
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
            }

        }
        else if (layerMaskNum == -1)
        {
            if (hitPosition.transform != null)
            {
                if (Input.GetMouseButtonUp(0))
                {
                    if (agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete && !ContainRoad(emptyCube))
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

        }
    }
    /// <summary>
    /// Completes the agent's current off-mesh link at once when the player is within 5.5 units of
    /// either end, so the traversal is skipped. It acts only outside the free view and when the
    /// time cooldown is 0. Each completion sets time to 10, so another completion must wait ten
    /// frames.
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
    /// <summary>
    /// tf[0] is the warp target and the next entries are trigger cubes. When the player stands on
    /// tf[1], or on tf[2] for arrays with three or more entries, the agent warps to 4 units above
    /// tf[0]. Null or empty arrays do nothing.
    /// </summary>
    void RepeatPoint(Transform[] tf)
    {
        if (tf == null || tf.Length == 0)
        {
            return;
        }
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
    void ChangeColour()//三色线根据当前点颜色改变颜色
    {
        // When the line from mainCamera to the rig hits nothing, or its first hit is not on layer
        // 8, the three lines drop to alpha 0.2.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer) || hitPlayer.transform.gameObject.layer != 8)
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
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }
    /// <summary>
    /// Runs in the free view while rotateAllow is 1. Each state lerps rotateBase toward the next
    /// orientation with t = Time.deltaTime × 4 per frame. Once Unity's approximate quaternion
    /// equality reports arrival, it clears rotateAllow and advances rotateState.
    /// </summary>
    void RotateBaseMove()
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
                    {
                        // After state 4 the base sits at toolRotation (pitch 360). It is swapped
                        // for firstRotation, the same orientation, so the lerp starts from the
                        // state-1 value.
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
                        // When the player blocks the turn, animPlayAllow limits the handle
                        // animation to one play per handle click, and the turn request is dropped.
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
                    if (!ContainRoad(disRotate4) && !ContainRoad(rotateTrigger))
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
    /// While the player stands on changeCube1, moveBase1 moves 1 unit per frame (not scaled by
    /// time) toward (10, -15, 35). Within 0.1 of that point, moveNum1 becomes 1. Leaving the cube
    /// part-way leaves the base where it stopped.
    /// </summary>
    void MoveDown()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == changeCube1)
            {
                if (Vector3.Distance(moveBase1.position, new Vector3(10f, -15f, 35f)) >= 0.1f)
                {
                    moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(10f, -15f, 35f), 1f);
                    return;
                }
                else
                {
                    moveNum1 = 1;
                }
            }
        }
    }
    /// <summary>
    /// On every frame the player stands on finalPoint, shows panel and rewrites Level.txt under
    /// persistentDataPath. The JSON is read into Level, level17 is set to 1, and the object is
    /// serialised back over the file through CreateText. The file must already exist, because
    /// StreamReader opens it for reading.
    /// </summary>
    void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
                panel.SetActive(true);
                StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string json = reader.ReadToEnd();
                reader.Close();
                reader.Dispose();
                Level level = JsonUtility.FromJson<Level>(json);
                level.level17 = 1;
                string jsonStr = JsonUtility.ToJson(level);
                //开始写入
                StreamWriter writer = file.CreateText();
                writer.Write(jsonStr);
                writer.Close();
                writer.Dispose();
            }
        }
    }
    private string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }
    /// <summary>
    /// Shows the sanjiao marker 1 unit above road and plays its animation. Move calls this right
    /// before SetDestination(road), after road has been updated.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}

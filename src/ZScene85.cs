/*
 * Runs one puzzle level from an orbiting camera rig. Each frame it linecasts below the player to
 * find the tile underneath, picks the NavMesh area mask from two switch flags, and slides the
 * moving bases while the player stands on a switch cube. A double click toggles between the free
 * orbit and one of four fixed side views, chosen from the current yaw. In a side view the rig
 * first glides to that view's pose, and only then are warps, white tinting, off-mesh links and (in
 * the front view) layer-restricted click moves handled. Clicks resolve on mouse release through a
 * raycast from Camera.main, and a release moves the player only after a short press.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class ZScene85 : MonoBehaviour
{
    /// <summary>
    /// The player Transform carries the NavMeshAgent, the Animation and the three child line meshes
    /// that Start looks up.
    /// </summary>
    public Transform player;
    public Transform playerCamera;
    /// <summary>
    /// Parent whose direct children lose their colliders when a side view opens and get them back
    /// in the free view. A disabled collider is missed by both the under-player linecast and the
    /// click raycasts.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Every OffMeshLink on this object and its descendants is deactivated each frame in the free
    /// view.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    public Transform rotateBase;
    public Transform rotatehandle;
    private NavMeshAgent agent;
    /// <summary>
    /// Current view mode: "freedom" for the orbit, or "front", "back", "left" or "right" once
    /// Status picks a side on a double click. Update switches on this string.
    /// </summary>
    private string sceneNum;
    private MouseClick click;
    /// <summary>
    /// Rig pose saved when a side view opens and restored when the next double click returns to the
    /// free view.
    /// </summary>
    private Vector3 position, angle;
    /// <summary>
    /// RotateBaseMove acts only while rotateAllow is 1, and it clears the flag after each finished
    /// quarter turn or blocked attempt.
    /// </summary>
    private int rotateAllow;
    /// <summary>
    /// Lets a blocked rotation play the handle clip once; RotateBaseMove clears it together with
    /// rotateAllow.
    /// </summary>
    private int animPlayAllow;

    /// <summary>
    /// Frame countdown used as a cooldown by OffMeshLinkTp. Update lowers it by one per frame down
    /// to 0, and each forced link completion sets it to 10. The start value of 50 blocks link
    /// completion for the first 50 frames.
    /// </summary>
    private int time = 50;
    /// <summary>
    /// Units per second for the rig's glide to a side-view position, so a 70-unit gap closes in
    /// 0.35 s.
    /// </summary>
    private float screenSpeed = 200;
    /// <summary>
    /// Degrees per second for the glide of the Euler angles. A 90-degree yaw change takes 1.2 s, so
    /// the angles usually arrive after the position.
    /// </summary>
    private float screenSpeed1 = 75;

    /// <summary>
    /// Each side pose places the rig 70 units out along one axis at height 10. The front pose sits
    /// at z = 70 facing yaw 180.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0),
        frontPosition = new Vector3(10, 10, 70);
    /// <summary>
    /// backAngle2 is the same orientation as backAngle written as yaw 360. It is the glide target
    /// when the current yaw is between 315 and 360, so the turn stays short.
    /// </summary>
    private Vector3 backAngle = new Vector3(0, 0, 0),
        backAngle2 = new Vector3(0, 360, 0),
        backPosition = new Vector3(10, 10, -70);
    private Vector3 leftAngle = new Vector3(0, 270, 0),
        leftPosition = new Vector3(70, 10, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0),
        rightPosition = new Vector3(-70, 10, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0),
        topPosition = new Vector3(0, 50, 0);

    /// <summary>
    /// Quarter turns of rotateBase about x, all at yaw 90. toolRotation at 360 closes the cycle and
    /// is swapped for firstRotation before the next turn.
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

    /// <summary>
    /// Front-view tile sets. They are matched by reference against the Transform a ray or linecast
    /// reports, so each entry must be that exact Transform.
    /// </summary>
    public Transform[] frontBlueOffMeshlinkNotM1;
    public Transform[] frontRedOffMeshlinkM1;
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;
    public Transform[] frontRedRayM1;
    public Transform[] frontRedRoadM1;
    public Transform[] frontBlueRayNotM1;
    public Transform[] frontBlueRoadNotM1;
    public Transform[] frontCloseObject;
    /// <summary>
    /// Layout read by RepeatPoint: element 0 is the warp target, and elements 1 and 2 are the tiles
    /// that trigger the warp.
    /// </summary>
    public Transform[] frontRepeatPoint;
    public Transform[] frontSpecialBlueRoad;

    public Transform[] allBackBlueRoad;
    public Transform[] allBackRedRoad;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;
    public Transform[] backSpecialRedRoad1;
    public Transform[] backSpecialRedRoad2;

    public Transform[] allRightRedRood;
    public Transform[] allRightBlueRood;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;

    public Transform[] allLeftRedRood;
    public Transform[] allLeftBlueRood;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;

    /// <summary>
    /// Tiles on which RotateBaseMove refuses to turn: disRotate1 for states 1 and 4, disRotate2 for
    /// state 2, disRotate3 for state 3.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] rotateTrigger;

    /// <summary>
    /// NavMesh area masks: bits 3 to 7 stand for the four sides and the shared area, and allLayer
    /// adds bit 0, so 1 + 8 + 16 + 32 + 64 + 128 = 249. Subtracting two side bits removes those
    /// areas, because each subtracted bit is present in allLayer.
    /// </summary>
    private int frontLayer = 1 << 3, backLayer = 1 << 4, rightLayer = 1 << 5, leftLayer = 1 << 6, together = 1 << 7, allLayer = 1 + (1 << 3) + (1 << 4) + (1 << 5) + (1 << 6) + (1 << 7);
    private int navLayer;
    /// <summary>
    /// Only slots 0 to 2 are filled, with the player's three line meshes, and the tint methods
    /// write only to those three.
    /// </summary>
    private MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Each hue exists solid and at half alpha. The solid one marks the colour of the tile under
    /// the player, and the half-alpha ones go to the other two lines.
    /// </summary>
    private Color white = new Color(0.83137256f, 0.7490196f, 0.6431373f, 1f),
        whiteTransparent = new Color(0.83137256f, 0.7490196f, 0.6431373f, 0.5f),
        red = new Color(0.8980392f, 0.5294118f, 0.5019608f, 1f),
        redTransparent = new Color(0.8980392f, 0.5294118f, 0.5019608f, 0.5f),
        blue = new Color(0.101960786f, 0.46666667f, 0.58431375f, 1f),
        blueTransparent = new Color(0.101960786f, 0.46666667f, 0.58431375f, 0.5f);
    private Animation handleAnim, rotatePointAnim;

    private RaycastHit firstHitPosition;
    /// <summary>
    /// Frames the left button has been held in the current press; Move treats 35 or fewer as a tap.
    /// </summary>
    private int MouseDownTime = 0;

    /// <summary>
    /// Result of the downward linecast from the player, refreshed in each Update. Most rules here
    /// key on hitColour.transform, the tile the player stands on.
    /// </summary>
    private RaycastHit hitColour;
    private RaycastHit hitHandle;
    private int repeatPointCount;
    public Transform light;
    public Transform target;
    public float rotateSpeed;
    /// <summary>
    /// Move's own downward linecast, which starts 2 units below the player instead of 1.
    /// </summary>
    private RaycastHit hitRood;
    /// <summary>
    /// Object under the cursor at the last mouse release. It keeps its value between clicks, so
    /// road keeps pointing at the last clicked object.
    /// </summary>
    private RaycastHit hitPosition;
    private Ray ray;
    private NavMeshPath path;
    /// <summary>
    /// Destination of the last accepted click and the spot where the marker is placed.
    /// </summary>
    private Vector3 road;
    private Animation anim;
    /// <summary>
    /// Layer of the last tile seen under the player. It keeps its value when the linecast finds
    /// nothing, so the line colours stay as they were.
    /// </summary>
    private int layerNum;

    public Transform mainCamera;
    private RaycastHit hitPlayer;

    public Transform changeCube1;
    public Transform changeCube2;
    public Transform changeCube3;
    public Transform moveBase1;
    public Transform moveBase2;
    public Transform moveBase3;
    /// <summary>
    /// Switch flags set by MoveDown. moveNum1 becomes 1 once moveBase1 arrives, and nothing here
    /// sets it back to 0. moveNum2 is 1 after changeCube2's move and 0 after changeCube3's.
    /// </summary>
    private int moveNum1;
    private int moveNum2;

    public Transform finalPoint;
    public GameObject panel;
    /// <summary>
    /// Destination marker shown at each accepted click by PlaySanJiao.
    /// </summary>
    public GameObject sanjiao;
    private Animation sanjiaoAnim;

    private void Start()
    {
        // The line meshes are found by child name under the player. A missing child makes the
        // GetComponent call throw here, so these names must match the model.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;
        // The first Update always overwrites navLayer with one of four masks.
        navLayer = 1;
        sceneNum = "freedom";
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }

    private void Update()
    {
        // FinalTarget runs before this frame's linecast, so it tests the tile found in the
        // previous frame.
        FinalTarget();

        click.AllowMove();
        if (hitPosition.transform != null)
        {
            print(hitPosition.transform.name);
        }

        // The switch flags pick the agent's area mask. moveNum1 decides whether the back (0) or
        // front (1) area is dropped, and moveNum2 whether the right (0) or left (1) area is
        // dropped. Example: with both at 0, 249 - 32 - 16 = 201 keeps bits 0, 3, 6 and 7.
        if (moveNum1==0)
        {
            if (moveNum2 == 0)
            {
                navLayer = allLayer - rightLayer - backLayer;
                agent.areaMask = navLayer;
                print(1);
            }
            else
            {
                navLayer = allLayer - leftLayer - backLayer;
                agent.areaMask = navLayer;
                print(2);
            }
        }
        else
        {
            if (moveNum2 == 0)
            {
                navLayer = allLayer - rightLayer - frontLayer;
                agent.areaMask = navLayer;
                print(3);
            }
            else
            {
                navLayer = allLayer - leftLayer - frontLayer;
                agent.areaMask = navLayer;
                print(4);
            }
        }

        anim.Play("菱形");

        // Linecast from 1 to 10 units below the player across all layers; what it hits is the tile
        // underfoot. When nothing is hit, the hit's transform is null, which the checks below test
        // for.
        Physics.Linecast(player.transform.position
            - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);

        // The player camera copies the rig's pose each frame, and the light follows it pitched 15
        // degrees further down.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);
        // MoveDown runs every frame, so a base keeps sliding only while the player stays on its
        // switch cube.
        MoveDown();

        #region 鼠标点击时间

        // Held frames are counted first, and the press frame then resets to 0. A button released n
        // frames after the press therefore ends with MouseDownTime = n.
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
            // Clicks resolve only on release. hitPosition takes any object under the cursor within
            // 1000 units, while hitHandle uses mask 2, which means layer 1 only.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
            Physics.Raycast(ray, out hitHandle, 1000, 2);
        }

        #endregion 鼠标点击时间

        // Lowers the link cooldown by one per frame and holds it at 0.
        if (time != 0)
        {
            time--;
        }

        // A double click toggles between the free orbit and a side view. The agent is disabled and
        // re-enabled, which clears its current path, then sent to the tile under the player, so it
        // stops where it stands.
        if (click.DoubleClick())
        {
            // Move accepts a click only while stime equals 50, so this reset blocks clicks until
            // stime is 50 again.
            click.stime = 0;
            if(hitColour.transform!=null)
            {
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
           
            // Entering a side view: the camera renders only layer 8 while the side view lasts, and
            // the pose is saved for the way back. All triggers under AllTrigerFather go off, so of
            // those, only the roads the chosen side reopens each frame can be hit.
            if (sceneNum == "freedom")
            {
                repeatPointCount = 0;
                playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                position = transform.position;
                angle = transform.eulerAngles;
                CloseAllTrigger(AllTrigerFather);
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
                // Leaving a side view restores full rendering, the triggers and the saved free
                // pose in the same frame.
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                transform.position = position;
                transform.eulerAngles = angle;
            }
        }

        // Per-frame behaviour of the current view. Side views first glide the rig to their fixed
        // pose, and their rules apply only once position and angles match it.
        switch (sceneNum)
        {
            case "freedom":
                // In the free view all off-mesh links stay off, and Move(-1) lets clicks move the
                // player regardless of floor layer.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                Move(-1);
                break;

            case "front":
                // Reopens the front road colliders that CloseAllTrigger switched off, so the
                // linecast and click rays can hit them again.
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    
                    // eulerAngles reports a slight upward pitch as a value near 360. Setting it to
                    // 1 first stops the glide toward pitch 0 from sweeping through 180. Example:
                    // pitch -5 reads as 355, which would otherwise mean 355 degrees of travel.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // Position and angles move independently at their own speeds, and this branch
                    // repeats each frame until both land on the pose.
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // RepeatPoint is tried once per visit, on the first frame the pose is reached.
                    // Entering a side view by double click resets repeatPointCount.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    // Standing off every front road tints the lines white. Once moveNum1 is 1, the
                    // special blue road also counts as white.
                    if (!ContainRoad(allFrontRedRood) && !ContainRoad(allFrontBlueRood))
                    {
                        ChangeWhite();
                    }
                    if (moveNum1 == 1)
                    {
                        if(ContainRoad(frontSpecialBlueRoad))
                        {
                            ChangeWhite();
                        }
                    }
                    // On a red road, links near the player are completed. A click on one of
                    // frontRedRayM1 then moves the player, but only while it stands on a layer 10
                    // tile.
                    if (ContainRoad(frontRedRoadM1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRayM1))
                        {
                            Move(10);
                        }
                    }
                    // Same rule for blue roads; here Move requires the player to stand on a layer
                    // 11 tile.
                    if (ContainRoad(frontBlueRoadNotM1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontBlueRayNotM1))
                        {
                            Move(11);
                        }
                    }
                    // Only one front link set is active at a time: the blue set while moveNum1 is
                    // not 1, and the red set once it is 1.
                    if (moveNum1 != 1)
                    {
                        OpenOffMeshLink(frontBlueOffMeshlinkNotM1);
                    }
                    else
                    {
                        CloseOffMeshLink(frontBlueOffMeshlinkNotM1);
                    }
                    if (moveNum1==1)
                    {
                        OpenOffMeshLink(frontRedOffMeshlinkM1);
                    }
                    else
                    {
                        CloseOffMeshLink(frontRedOffMeshlinkM1);
                    }
                }
                break;

            case "back":
                OpenTrigger(allBackBlueRoad);
                OpenTrigger(allBackRedRoad);
                // The back pose uses yaw 0, but from yaw 315 to 360 the glide aims at 360 instead.
                // Example: from yaw 340, 360 is 20 degrees away, while 0 would be 340 degrees
                // away.
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {

                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    if ((transform.eulerAngles.y >= 315) && (transform.eulerAngles.y < 360))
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
                    if(repeatPointCount==0)
                    {
                        RepeatPoint(backRepeatPoint);
                        repeatPointCount = 1;
                    }
                    
                    // Unlike the front view, this branch makes no Move call, so here the view only
                    // warps and tints.
                    if (!ContainRoad(allBackBlueRoad) && !ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    // The special red road that counts as white depends on moveNum1: set 1 while
                    // it is 1, set 2 while it is 0.
                    if (moveNum1 == 1)
                    {
                        if (ContainRoad(backSpecialRedRoad1))
                        {
                            ChangeWhite();
                        }
                    }
                    if (moveNum1==0)
                    {
                        if (ContainRoad(backSpecialRedRoad2))
                        {
                            ChangeWhite();
                        }
                    }

                }
                break;

            case "left":
                // Only the blue road colliders are reopened in this view, although both colour
                // sets decide the white tint below.
                OpenTrigger(allLeftBlueRood);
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
                    // Same white rule as the other sides, but here the tint check runs before the
                    // one-time warp check.
                    if (!ContainRoad(allLeftBlueRood) && !ContainRoad(allLeftRedRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }
                }
                break;

            case "right":
                OpenTrigger(allRightBlueRood);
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
                    if (!ContainRoad(allRightBlueRood) && !ContainRoad(allRightRedRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }
                }
                break;

            case "top":
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Orbits the rig around target. A one-finger drag turns it directly and returns; with no drag,
    /// the yaw is nudged toward the nearest side.
    /// </summary>
    private void camerarotate()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float mouseX = Input.GetAxis("Mouse X");
                // Touch drags are read through the mouse axes. Y is negated, so an upward drag
                // lowers the pitch value.
                float mouseY = -Input.GetAxis("Mouse Y");
                
                // Yaw turns freely around the world up axis through target, at 2.5 degrees per
                // axis unit.
                transform.RotateAround(target.transform.position, Vector3.up, mouseX * 2.5f);

                // eulerAngles.x runs from 0 to 360. From 0 to 75 the pitch turns either way, from
                // 75 to 90 only a lowering step is allowed, and from 300 up (looking up by at most
                // 60 degrees) only a non-negative step. Other pitches ignore the vertical drag.
                if ((transform.eulerAngles.x <= 75) && (transform.eulerAngles.x >= -1))
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
                }
                else if ((transform.eulerAngles.x > 75) && (mouseY < 0) && (transform.eulerAngles.x <= 90))
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
                }
                else if ((transform.eulerAngles.x >= 300) && (mouseY >= 0))
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseY * 2.5f);
                }
                // Returning skips the snapping below for every frame of the drag.
                return;
            }
        }
        
        // With no drag, each 45-degree band of yaw turns by rotateSpeed toward its nearest
        // multiple of 90. Because the turn step is fixed, the camera oscillates around the axis
        // unless rotateSpeed is small. The bands break at 225 between the 180 and 270 sectors.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            // Example: yaw 30 falls in this band and turns about Vector3.down, lowering the yaw
            // toward 0, while yaw 60 turns about Vector3.up toward 90.
            if ((transform.eulerAngles.y < 45) && (transform.eulerAngles.y >= 0))
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if ((transform.eulerAngles.y >= 315) && (transform.eulerAngles.y < 360))
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }

            if ((transform.eulerAngles.y >= 45) && (transform.eulerAngles.y < 90))
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if ((transform.eulerAngles.y >= 90) && (transform.eulerAngles.y < 135))
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if ((transform.eulerAngles.y >= 135) && (transform.eulerAngles.y < 180))
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if ((transform.eulerAngles.y >= 180) && (transform.eulerAngles.y < 225))
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if ((transform.eulerAngles.y >= 225) && (transform.eulerAngles.y < 270))
            {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if ((transform.eulerAngles.y >= 270) && (transform.eulerAngles.y < 315))
            {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
        }
    }
    
    /// <summary>
    /// Maps the yaw to a side view, using the same pitch gate as the snapping in camerarotate. At a
    /// pitch above 75 and up to 180, sceneNum stays "freedom".
    /// </summary>
    private void Status()
    {
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            // Each band is 90 degrees wide and centred on its side's pose yaw: front 135 to 225,
            // left 225 to 315, back 315 to 45 across 0, right 45 to 135. Example: yaw 200 selects
            // "front", whose pose faces 180.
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
    /// True when the tile under the player is one of tf, compared by reference. A null array gives
    /// false.
    /// </summary>
    bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform transform in tf)
            {
                if (hitColour.transform == transform)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same test as ContainRoad but for any given hit; Update passes the last click's hit.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform transform in tf)
            {
                if (hit.transform == transform)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Every element must carry a Collider, because the GetComponent result is used without a
    /// check.
    /// </summary>
    void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform transform in tf)
            {
                transform.GetComponent<Collider>().enabled = true;
            }
        }
    }

    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform transform in tf)
            {
                transform.GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Only direct children of tf are touched, and children without a Collider are skipped.
    /// Grandchildren keep their state.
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
    /// Every element must carry an OffMeshLink, because the GetComponent result is used without a
    /// check.
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform transform in offMeshLinkTF)
            {
                transform.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }

    void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform transform in offMeshLinkTF)
            {
                transform.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }

    void CloseAllOffMeshLink(Transform tf)
    {
        // GetComponentsInChildren includes tf itself and all its descendants, by default only
        // those on active objects.
        OffMeshLink[] oml = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink item in oml)
        {
            item.activated = false;
        }
    }

    /// <summary>
    /// Handles a click-to-move on the release frame. Update's release raycast has already refreshed
    /// hitPosition, so road is the clicked object's position. CalculatePath uses the agent's
    /// current area mask, so a target cut off by the switch flags yields an incomplete path and is
    /// refused.
    /// </summary>
    void Move(int layerMaskNum)
    {
        // Both branches copy the same position, and road keeps its previous value when the last
        // click hit nothing.
        if (layerMaskNum == -1 && hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        if (layerMaskNum != -1 && hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }

        // Layer-restricted mode. The && chain stops at the first failure, so the raycast and
        // CalculatePath run only after the earlier tests pass. The floor found 2 to 10 units below
        // the player must be on layer layerMaskNum; Move(10), for example, moves only a player
        // standing on a layer 10 tile.
        if (layerMaskNum != -1 &&
            Physics.Linecast(player.transform.position - (2 * Vector3.up), player.transform.position - (10 * Vector3.up), out hitRood, -1) &&
            Physics.Raycast(ray, out hitPosition, 1000, -1) &&
            Input.GetMouseButtonUp(0) &&
            hitRood.transform.gameObject.layer == layerMaskNum &&
            agent.CalculatePath(road, path) &&
            path.status == NavMeshPathStatus.PathComplete)
        {
            // A press of at most 35 frames counts as a tap, and stime must also equal 50. A longer
            // hold, such as a camera drag, only resets the counter.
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

        // Free mode skips the floor-layer test but needs a previous click hit, so a release over
        // empty space does nothing.
        if (layerMaskNum == -1 &&
            hitPosition.transform != null &&
            Physics.Raycast(ray, out hitPosition, 1000, -1) &&
            Input.GetMouseButtonUp(0) &&
            agent.CalculatePath(road, path) &&
            path.status == NavMeshPathStatus.PathComplete)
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
    /// Completes the agent's current off-mesh link when the player is within 5.5 units of either
    /// end. This happens only in a side view and only after the cooldown reaches 0, and each
    /// completion restarts the cooldown at 10 frames.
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
    /// Warps the agent 4 units above tf[0] when the player stands on tf[1], or on tf[2] when the
    /// array has three or more entries. Warp relocates the agent without pathing, and entries after
    /// index 2 are never checked.
    /// </summary>
    void RepeatPoint(Transform[] tf)
    {
        if (tf != null && tf.Length != 0)
        {
            if (tf.Length <= 2)
            {
                if (tf[1]==hitColour.transform)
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

    /// <summary>
    /// Tints the three lines in the free view. All three first drop to alpha 0.2 unless the line
    /// from mainCamera to the rig first hits a layer 8 object. The layer rules below set full
    /// colours, so they override that alpha whenever layerNum is 9, 10 or 11.
    /// </summary>
    void ChangeColour()
    {
        if (Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) && hitPlayer.transform.gameObject.layer == 8)
        { }
        else
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
        }
        

        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        // The solid line shows the floor colour: layer 9 white, 10 red, 11 blue, with the other
        // two colours at half alpha. Example: a layer 10 tile gives solid red with half-alpha blue
        // and white.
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
    /// Neutral tint for side views when the player is off that side's coloured roads: the first
    /// line solid white, the others half-alpha white.
    /// </summary>
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// Turns rotateBase a quarter turn per activation. Each frame it lerps by Time.deltaTime * 4 of
    /// the remaining angle, about 6.7% at 60 fps, so it slows as it nears the target; on arrival
    /// the flag clears and rotateState advances. On that state's blocking tiles or on
    /// rotateTrigger, the handle clip plays once and both flags clear.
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
                    // toolRotation and firstRotation describe the same orientation; the swap
                    // starts the state 1 lerp from the 0-degree form.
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

            default:
                break;
            }
        }
    }

    /// <summary>
    /// Slides the moving bases while the player stands on a switch cube, at 1 unit per frame with
    /// no Time.deltaTime, and sets the flags Update reads for the nav mask. Example: moveBase1 10
    /// units from (10, 10, 0) arrives after 10 frames, and the next frame sets moveNum1 to 1.
    /// </summary>
    void MoveDown()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == changeCube1)
            {
                if (Vector3.Distance(moveBase1.position, new Vector3(10, 10, 0)) >= 0.1f)
                {
                    moveBase1.position = Vector3.MoveTowards(moveBase1.position, new Vector3(10, 10, 0), 1);
                }
                else
                {
                    moveNum1 = 1;
                }
            }
        }
        if (hitColour.transform != null)
        {
            // changeCube2 moves moveBase2 to height 10 and moveBase3 to height 0, and moveNum2
            // becomes 1 as soon as either one has arrived.
            if (hitColour.transform == changeCube2)
            {
                if (Vector3.Distance(moveBase2.position, new Vector3(-15, 10, 20)) >= 0.1f)
                {
                    moveBase2.position = Vector3.MoveTowards(moveBase2.position, new Vector3(-15, 10, 20), 1);
                }
                else
                {
                    moveNum2 = 1;
                }
                if (Vector3.Distance(moveBase3.position, new Vector3(-30, 0, 5)) >= 0.1f)
                {
                    moveBase3.position = Vector3.MoveTowards(moveBase3.position, new Vector3(-30, 0, 5), 1);
                }
                else
                {
                    moveNum2 = 1;
                }
            }
        }
        if (hitColour.transform != null)
        {
            // changeCube3 swaps those heights back and sets moveNum2 to 0 when either base has
            // arrived.
            if (hitColour.transform == changeCube3)
            {
                if (Vector3.Distance(moveBase2.position, new Vector3(-15, 0, 20)) >= 0.1f)
                {
                    moveBase2.position = Vector3.MoveTowards(moveBase2.position, new Vector3(-15, 0, 20), 1);
                }
                else
                {
                    moveNum2 = 0;
                }

                if (Vector3.Distance(moveBase3.position, new Vector3(-30, 10, 5)) >= 0.1f)
                {
                    moveBase3.position = Vector3.MoveTowards(moveBase3.position, new Vector3(-30, 10, 5), 1);
                }
                else
                {
                    moveNum2 = 0;
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame while the player stands on finalPoint, so the save file is reread and
    /// rewritten each frame. The file is Level.txt inside persistentDataPath. It must already
    /// exist and hold Level JSON, or the StreamReader throws.
    /// </summary>
    void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");

                // The panel is shown before the file is read, so it appears even if reading
                // throws.
                panel.SetActive(true);

                StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string json = reader.ReadToEnd();
                // The reader is closed before the same file is opened for writing, and CreateText
                // then replaces the whole content.
                reader.Close();
                reader.Dispose();

                // Fields that JsonUtility serialises survive the round trip; only level11 is set
                // to 1.
                Level level = JsonUtility.FromJson<Level>(json);

                level.level11 = 1;

                string jsonStr = JsonUtility.ToJson(level);

                StreamWriter writer = file.CreateText();
                writer.Write(jsonStr);
                writer.Close();
                writer.Dispose();
            }
        }
    }

    string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }

    /// <summary>
    /// Shows the destination marker 1 unit above road and plays its clip, so callers must set road
    /// first, as Move does.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}

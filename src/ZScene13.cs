/*
 * Drives a puzzle scene in which a camera rig orbits a target and a NavMeshAgent player walks
 * between coloured floor tiles. Each frame Update casts a line down from the player into hitColour
 * to find the tile underfoot. On each mouse release it also casts from the screen into hitPosition
 * to find the clicked object, and most other methods read these two shared hits. A double click
 * switches sceneNum between "freedom" and one of four side views chosen by Status from the camera
 * yaw, saving and later restoring the free camera pose. In a side view the rig first glides to a
 * fixed pose; then the tile underfoot decides which off-mesh links open and which clicked tiles
 * Move accepts. Standing on finalPoint shows a panel and records progress in a JSON file.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;
public class ZScene13 : MonoBehaviour
{
    /// <summary>
    /// Carries the NavMeshAgent, the Animation and the three child meshes that Start looks up, and
    /// is the origin of every downward ground cast.
    /// </summary>
    public Transform player;
    /// <summary>
    /// Copied from this rig's position and rotation every frame; its culling mask is narrowed to
    /// layer 8 for as long as a side view is active.
    /// </summary>
    public Transform playerCamera;
    /// <summary>
    /// Only the Colliders on its direct children are switched by OpenAllTrigger and
    /// CloseAllTrigger.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Every active OffMeshLink below it is deactivated on each free-view frame.
    /// </summary>
    public Transform AllOffMeshLinkFather;

    public Transform rotateBase;

    public Transform rotatehandle;

    private NavMeshAgent agent;
    /// <summary>
    /// Holds "freedom", "front", "back", "left" or "right". Update's switch dispatches on it, and
    /// it is changed only by Status and by the double-click branch.
    /// </summary>
    private string sceneNum;
    /// <summary>
    /// Its DoubleClick result triggers the view switch, and its stime field gates taps in Move.
    /// </summary>
    private MouseClick click;
    /// <summary>
    /// Free-view pose saved when a side view is entered and written back when it is left, so the
    /// orbit resumes where it was.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;

    /// <summary>
    /// Frame countdown toward 0, lowered once per Update. OffMeshLinkTp acts only at 0 and then
    /// sets it to 10, so no link is completed in the first 50 frames.
    /// </summary>
    private int time = 50;

    /// <summary>
    /// RotateBaseMove turns the base only while this is 1, and sets it back to 0 when a turn ends
    /// or is blocked.
    /// </summary>
    private int rotateAllow = 0;

    /// <summary>
    /// When 1, a blocked turn plays the handle animation once and clears this flag.
    /// </summary>
    private int animPlayAllow = 0;

    /// <summary>
    /// Units per second for the glide to a side pose; a 100-unit move takes 0.5 s. screenSpeed1 is
    /// the rate in Euler degrees per second for the rotation part of that glide.
    /// </summary>
    private float screenSpeed = 200f;
    private float screenSpeed1 = 75f;
    /// <summary>
    /// Fixed pose for each side view: 100 units out along one axis, with the yaw facing back toward
    /// the origin. backAngle2 is the same facing as backAngle written as yaw 360, so the glide can
    /// approach it from above 315.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 0, 100);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    private Vector3 backAngle2 = new Vector3(0,360,0);
    private Vector3 backPosition = new Vector3(0, 0, -100);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(100, 0, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-100, 0, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);

    /// <summary>
    /// Poses of rotateBase a quarter turn apart about the x axis, all with yaw 90. toolRotation is
    /// the 360-degree pose that state 4 turns to, and state 1 swaps it for firstRotation before
    /// turning on.
    /// </summary>
    private Quaternion firstRotation = Quaternion.Euler(0,90,0);
    private Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
    private Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
    private Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
    private Quaternion toolRotation = Quaternion.Euler(360, 90, 0);

    /// <summary>
    /// Next quarter turn to run, from 1 to 4, wrapping from 4 back to 1.
    /// </summary>
    private int rotateState = 1;

    /// <summary>
    /// Start fills slots 0 to 2 with the player's line meshes; ChangeColour and ChangeWhite write
    /// only those slots.
    /// </summary>
    private MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// Each colour has an opaque copy and a 0.5-alpha copy with the same RGB. ChangeColour shows
    /// the underfoot colour opaque on slot 0 and the other two faded.
    /// </summary>
    private Color white = new Color(0.83137254901960782353f, 0.7490196281532792f, 0.64313727285033085f, 1);
    private Color whiteTransparent = new Color(0.83137254901960782353f, 0.7490196281532792f, 0.64313727285033085f, 0.5f);
    private Color red = new Color(0.89803923710791766f, 0.52941178109169885f, 0.50196079891488273f, 1);
    private Color redTransparent = new Color(0.89803923710791766f, 0.52941178109169885f, 0.50196079891488273f, 0.5f);
    private Color blue = new Color(0.10196078431372549019f, 0.46666667128835314f, 0.58431374398624141f, 1);
    private Color blueTransparent = new Color(0.10196078431372549019f, 0.46666667128835314f, 0.58431374398624141f, 0.5f);

    /// <summary>
    /// Tiles whose Colliders are enabled every frame; while the player stands on one, view
    /// switching and free-view moves are refused.
    /// </summary>
    public Transform[] emptyCube;

    /// <summary>
    /// All front-view road tiles. Their Colliders are enabled on every front-view frame, and
    /// standing on none of them turns the player white.
    /// </summary>
    public Transform[] allFrontRedRood;

    public Transform[] allFrontBlueRood;

    /// <summary>
    /// Links activated while the player stands on a tile of the matching front road group.
    /// </summary>
    public Transform[] frontRedOffMeshLink1;

    public Transform[] frontRedOffMeshLink2;

    public Transform[] frontBlueOffMeshLink1;

    public Transform[] frontBlueOffMeshLink2;
    
    /// <summary>
    /// Each RayN/RoadN pair works together: while the player stands on a RoadN tile, a click whose
    /// ray hit a RayN tile is passed to Move.
    /// </summary>
    public Transform[] frontRedRay1;        //射线标号
    public Transform[] frontRedRoad1;       //信标树的标号
    public Transform[] frontRedRay2;
    public Transform[] frontRedRoad2;
    public Transform[] frontRedRay3;
    public Transform[] frontRedRoad3;

    public Transform[] frontBlueRay1;
    public Transform[] frontBlueRoad1;
    public Transform[] frontBlueRay2;
    public Transform[] frontBlueRoad2;
    public Transform[] frontBlueRay3;
    public Transform[] frontBlueRoad3;
    public Transform[] frontBlueRay4;
    public Transform[] frontBlueRoad4;

    public Transform[] frontCloseObject;
    /// <summary>
    /// Inputs for RepeatPoint: element 0 is the warp target, and elements 1 and 2 are the tiles
    /// that trigger the warp.
    /// </summary>
    public Transform[] frontRepeatPoint;
    public Transform[] frontRepeatPoint1;

    public Transform[] allBackBlueRoad;

    public Transform[] allBackRedRoad;

    public Transform[] backRedOffMeshLink1;

    public Transform[] backRedOffMeshLink2;


    public Transform[] backBlueOffMeshLink1;

    public Transform[] backBlueOffMeshLink2;

    public Transform[] backBlueOffMeshLink3;

    public Transform[] backRedRay1;
    public Transform[] backRedRoad1;
    public Transform[] backRedRay2;
    public Transform[] backRedRoad2;

    public Transform[] backBlueRay1;
    public Transform[] backBlueRoad1;
    public Transform[] backBlueRay2;
    public Transform[] backBlueRoad2;
    public Transform[] backBlueRay3;
    public Transform[] backBlueRoad3;

    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint1;
    public Transform[] backRepeatPoint2;
    public Transform[] backRepeatPoint3;

    public Transform[] allRightRedRood;

    public Transform[] allRightBlueRood;

    public Transform[] rightRedOffMeshLink1;

    public Transform[] rightBlueOffMeshLink1;

    public Transform[] rightBlueOffMeshLink2;
    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1;
    public Transform[] rightRedRay2;
    public Transform[] rightRedRoad2;

    public Transform[] rightBlueRay1;
    public Transform[] rightBlueRoad1;
    public Transform[] rightBlueRay2;
    public Transform[] rightBlueRoad2;
    public Transform[] rightBlueRay3;
    public Transform[] rightBlueRoad3;

    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint1;
    public Transform[] rightRepeatPoint2;
    public Transform[] rightRepeatPoint3;
    public Transform[] rightRepeatPoint4;
    public Transform[] rightRepeatPoint5;
    public Transform[] rightRepeatPoint6;

    public Transform[] allLeftRedRood;

    public Transform[] allLeftBlueRood;

    public Transform[] leftRedOffMeshlink1;

    public Transform[] leftRedOffMeshlink2;

    public Transform[] leftBlueOffMeshlink1;

    public Transform[] leftRedRay1;
    public Transform[] leftRedRoad1;
    public Transform[] leftRedRay2;
    public Transform[] leftRedRoad2;
    public Transform[] leftRedRay3;
    public Transform[] leftRedRoad3;

    public Transform[] leftBlueRay1;
    public Transform[] leftBlueRoad1;
    public Transform[] leftBlueRay2;
    public Transform[] leftBlueRoad2;

    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint1;
    public Transform[] leftRepeatPoint2;
    public Transform[] leftRepeatPoint3;
    public Transform[] leftRepeatPoint4;

    /// <summary>
    /// Tile sets checked by RotateBaseMove: standing on a listed tile, or on a rotateTrigger tile,
    /// stops the pending quarter turn.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;

    public Transform[] rotateTrigger;

    /// <summary>
    /// Bit values for agent.areaMask. allLayer, 505, is 1 + 8 + 16 + 32 + 64 + 128 + 256: bit 0
    /// plus every named bit. The free view subtracts empty to leave 249.
    /// </summary>
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    private int together = 128;
    private int empty = 256;
    private int allLayer = 505;
    private int navLayer = 0;

    private Animation handleAnim;
    private Animation rotatePointAnim;
    private RaycastHit firstHitPosition;
    private Transform hitPostionTf;
    /// <summary>
    /// Frames the left button has been held. Move treats a release after 35 frames or fewer as a
    /// tap rather than a drag.
    /// </summary>
    private int MouseDownTime = 0;

    /// <summary>
    /// Follows the rig each frame, pitched 15 degrees further down than it.
    /// </summary>
    public Transform light;
    /// <summary>
    /// Pivot that camerarotate orbits the rig around.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Degrees per frame for the yaw snap in camerarotate; it is not scaled by frame time.
    /// </summary>
    public float rotateSpeed;
    /// <summary>
    /// Tile 2 to 10 units under the player, used by Move's layer test.
    /// </summary>
    private RaycastHit hitRood;
    /// <summary>
    /// Tile under the player, refreshed every Update from 1 to 10 units below. ContainRoad,
    /// RepeatPoint, ChangeColour and FinalTarget all read it.
    /// </summary>
    private RaycastHit hitColour;
    /// <summary>
    /// Object the last mouse release pointed at, within 1000 units on any layer. It persists across
    /// frames until the next release.
    /// </summary>
    private RaycastHit hitPosition;
    private RaycastHit hitHandle;
    private Ray ray;
    /// <summary>
    /// Reused buffer for the path checks in Move.
    /// </summary>
    private NavMeshPath path;
    /// <summary>
    /// Destination for Move and PlaySanJiao: the clicked object's position, kept from an earlier
    /// click when the last ray hit nothing.
    /// </summary>
    private Vector3 road;
    private Animation anim;
    /// <summary>
    /// Layer of the last tile seen under the player; it keeps its old value on frames when nothing
    /// is underfoot.
    /// </summary>
    private int layerNum;
    /// <summary>
    /// 0 until the one-time RepeatPoint warps of a side view have run; it is reset to 0 each time a
    /// side view is entered.
    /// </summary>
    private int repeatPointCount;

    /// <summary>
    /// Start of ChangeColour's line of sight to the rig.
    /// </summary>
    public Transform mainCamera;
    private RaycastHit hitPlayer;

    public Transform finalPoint;

    public GameObject panel;

    /// <summary>
    /// Marker placed one unit above each accepted destination.
    /// </summary>
    public GameObject sanjiao;

    private Animation sanjiaoAnim;
    /// <summary>
    /// Caches components. Transform.Find returns null for a missing child, and the GetComponent
    /// call that follows would then throw, so the player needs all three named children. navLayer
    /// set here is overwritten at the start of every Update.
    /// </summary>
    void Start()
    {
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
    void Update()
    {
        // Runs before this frame's ground cast, so it sees the tile found on the previous frame.
        FinalTarget();
        print(sceneNum);


        click.AllowMove();
        // emptyCube Colliders are enabled every frame before any check, so the ground cast can hit
        // them in every view.
        OpenTrigger(emptyCube);
        // areaMask is reset to every area each frame. The free-view case then removes the empty
        // bit, so that subtraction never accumulates across frames.
        navLayer = allLayer;
        agent.areaMask = navLayer;
        anim.Play("菱形");


        // Layer mask -1 tests every layer; the start point 1 unit down keeps the player's own
        // collider out of the line.
        Physics.Linecast(player.transform.position - Vector3.up*1f, player.transform.position -Vector3.up*10f,out hitColour, -1);
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x+15, transform.eulerAngles.y, 0);

        // GetMouseButton is also true on the press frame, so this increment is undone by the reset
        // below and counting really starts on the next frame.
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
            // The click ray is cast only on the release frame and before the view logic, so Move
            // in the same frame already sees the new hitPosition.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray,out hitPosition, 1000, -1);
            Physics.Raycast(ray,out hitHandle, 1000, 2);

        }
       
        
        if (time != 0)
        {
            time--;
        }
        if (click.DoubleClick())
        {
            // Standing on an emptyCube tile blocks switching in both directions.
            if (!ContainRoad(emptyCube))
            {
                // Move requires stime to be exactly 50, so this holds off taps until MouseClick
                // brings it back to 50.
                click.stime = 0;
                if (hitColour.transform != null)
                {
                    // Toggling the agent drops its current path before it is sent to the tile
                    // underfoot, so the player stops on a tile when the view changes.
                    agent.enabled = false;
                    agent.enabled = true;
                    agent.SetDestination(hitColour.transform.position);
                }

                if (sceneNum == "freedom")
                {
                    repeatPointCount = 0;
                    // Bit 256 renders only layer 8; this mask stays for the whole side view and is
                    // restored to -1 only when the view is left.
                    playerCamera.GetComponent<Camera>().cullingMask = 256;
                    position = transform.position;
                    angle = transform.eulerAngles;
                    // Every trigger is closed first; each side case then re-enables only its own
                    // road Colliders every frame.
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
                    playerCamera.GetComponent<Camera>().cullingMask =-1;
                    sceneNum = "freedom";
                    OpenAllTrigger(AllTrigerFather);
                    // The saved pose is restored at once, with no glide back.
                    transform.position = position;
                    transform.eulerAngles = angle;
                }
            }
                


        }
        switch (sceneNum)
        {
            // Free view: orbiting, colour feedback and unrestricted moves. Links opened in a side
            // view are closed here on every frame, so none carry over.
            case "freedom":
                navLayer = navLayer - empty;
                agent.areaMask = navLayer;
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                ChangeColour();
                camerarotate();
                // -1 skips the layer test; Move instead refuses taps while the player is on an
                // emptyCube tile.
                Move(-1);

                break;
            case "front":
                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);
                // Vector3 != compares with a small tolerance, and MoveTowards lands exactly on its
                // target, so the glide ends and the else branch takes over.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // A pitch above 180 means the rig looks upward, for example 350. A
                    // component-wise MoveTowards would sweep 350 all the way down to 0, so x is
                    // set to 1 first and then moves only 1 degree.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    // Angles move as one vector: from (30, 200, 0) to (0, 180, 0) the distance is
                    // √(30² + 20²) ≈ 36.1, about 0.48 s at 75 per second.
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition,
                        screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle,
                        screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // Runs once per visit, on the first frame after the glide ends.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        RepeatPoint(frontRepeatPoint1);
                        repeatPointCount = 1;
                    }
                    if (!ContainRoad(allFrontRedRood)&&!ContainRoad(allFrontBlueRood))
                    {
                        ChangeWhite();
                    }
                    // While the player stands on a RoadN tile, its links are activated and
                    // OffMeshLinkTp may finish a jump; a click on the paired RayN tile then goes
                    // to Move. Red groups pass layer 10 and blue groups 11 as the layer required
                    // under the player.
                    if (ContainRoad(frontRedRoad1))
                    {

                        OpenOffMeshLink(frontRedOffMeshLink1);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,frontRedRay1))
                        {
                            Move(10);  
                        }
                    }
                    if (ContainRoad(frontRedRoad2))
                    {

                        OpenOffMeshLink(frontRedOffMeshLink2);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,frontRedRay2))
                        {
                            Move(10);  
                        }
                    }

                    // Road groups without links need only the click test.
                    if (ContainRoad(frontRedRoad3)&&ContainColour(hitPosition,frontRedRay3))
                    {
                        Move(10);
                    }

                    if (ContainRoad(frontBlueRoad1))
                    {
                        OpenOffMeshLink(frontBlueOffMeshLink1);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,frontBlueRay1))
                        {
                            Move(11);  
                        }
                    }
                    if (ContainRoad(frontBlueRoad2))
                    {
                        OpenOffMeshLink(frontBlueOffMeshLink2);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,frontBlueRay2))
                        {
                            Move(11);  
                        }
                    }

                    if (ContainRoad(frontBlueRoad3)&&ContainColour(hitPosition,frontBlueRay3))
                    {
                        Move(11);
                    }
                    if (ContainRoad(frontBlueRoad4)&&ContainColour(hitPosition,frontBlueRay4))
                    {
                        Move(11);
                    }

                }

                break;

            case "back":
                OpenTrigger(allBackBlueRoad);
                OpenTrigger(allBackRedRoad);
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    // For a yaw from 315 to 360 the glide targets yaw 360 instead of 0. At 330,
                    // for example, it rises 30 degrees rather than falling 330.
                    if (transform.eulerAngles.y>=315&&transform.eulerAngles.y<360)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition,
                            screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle2,
                            screenSpeed1 * Time.deltaTime);
                    }
                    else
                    {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition,
                            screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle,
                            screenSpeed1 * Time.deltaTime);
                    }
                    
                }
                else
                {

                    // Three warp sets for this view, run once after the glide.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint1);
                        RepeatPoint(backRepeatPoint2);
                        RepeatPoint(backRepeatPoint3);
                        repeatPointCount = 1;
                    }

                    if (!ContainRoad(allBackBlueRoad)&&!ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    
                    if (ContainRoad(backBlueRoad1))
                    {

                        OpenOffMeshLink(backBlueOffMeshLink1);
                        OffMeshLinkTp();

                        if(ContainColour(hitPosition,backBlueRay1))
                        {
                            Move(11);  
                        }

                    }

                    if (ContainRoad(backBlueRoad2))
                    {
                        OpenOffMeshLink(backBlueOffMeshLink2);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,backBlueRay2))
                        {
                            Move(11);  
                        }

                    }

                    if (ContainRoad(backBlueRoad3))
                    {
                        OpenOffMeshLink(backBlueOffMeshLink3);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,backBlueRay3))
                        {
                            Move(11);  
                        }

                    }

                    if (ContainRoad(backRedRoad1))
                    {
                        OpenOffMeshLink(backRedOffMeshLink1);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition, backRedRay1))
                        {
                            Move(10);
                        }
                    }

                    if (ContainRoad(backRedRoad2))
                    {
                        OpenOffMeshLink(backRedOffMeshLink2);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition,backRedRay2))
                        {
                            Move(10);
                        }
                    }
                }

                break;
            case "left":
                OpenTrigger(allLeftBlueRood);
                OpenTrigger(allLeftRedRood);
                // Same flow as the front view: glide to leftPosition facing yaw 270, then warps,
                // white check and the road groups.
                if (transform.eulerAngles != leftAngle || transform.position != leftPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    transform.position = Vector3.MoveTowards(transform.position, leftPosition,
                        screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle,
                        screenSpeed1 * Time.deltaTime);
                }
                else
                {
                   
                    if (!ContainRoad(allLeftBlueRood)&&!ContainRoad(allLeftRedRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint1);
                        RepeatPoint(leftRepeatPoint2);
                        RepeatPoint(leftRepeatPoint3);
                        RepeatPoint(leftRepeatPoint4);
                        repeatPointCount = 1;

                    }
                    if (ContainRoad(leftRedRoad1))
                    {
                        OpenOffMeshLink(leftRedOffMeshlink1);

                        OffMeshLinkTp();

                        if(ContainColour(hitPosition, leftRedRay1))
                        {
                            Move(10);
                        }


                    }
                    if (ContainRoad(leftRedRoad2))
                    {

                        OpenOffMeshLink(leftRedOffMeshlink2);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition, leftRedRay2))
                        {
                            Move(10);

                        }


                    }

                    if (ContainRoad(leftRedRoad3)&&ContainColour(hitPosition, leftRedRay3))
                    {
                        Move(10);
                    }

                    if (ContainRoad(leftBlueRoad1))
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink1);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition, leftBlueRay1))
                        {
                            Move(11);

                        }
                    }

                    if (ContainRoad(leftBlueRoad2)&&ContainColour(hitPosition, leftBlueRay2))
                    {
                        Move(11);
                    }
                }

                break;
            case "right":
                OpenTrigger(allRightBlueRood);
                OpenTrigger(allRightRedRood);
                // Same flow as the front view, with six warp sets and the pose at rightPosition
                // facing yaw 90.
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    transform.position = Vector3.MoveTowards(transform.position, rightPosition,
                        screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle,
                        screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    if (!ContainRoad(allRightBlueRood)&&!ContainRoad(allRightRedRood))
                        {
                            ChangeWhite();
                        }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint1);
                        RepeatPoint(rightRepeatPoint2);
                        RepeatPoint(rightRepeatPoint3);
                        RepeatPoint(rightRepeatPoint4);
                        RepeatPoint(rightRepeatPoint5);
                        RepeatPoint(rightRepeatPoint6);
                        repeatPointCount = 1;
                    }
                    if (ContainRoad(rightRedRoad1))
                    {
                        OpenOffMeshLink(rightRedOffMeshLink1);
                        OffMeshLinkTp();
                        if(ContainColour(hitPosition, rightRedRay1))
                        {
                            Move(10);

                        }

                    }

                    if (ContainRoad(rightRedRoad2)&&ContainColour(hitPosition, rightRedRay2))
                    {
                        Move(10);
                    }

                    if (ContainRoad(rightBlueRoad1))
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink1);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition, rightBlueRay1))
                        {
                            Move(11);

                        }

                    }

                    if (ContainRoad(rightBlueRoad2))
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink2);

                        OffMeshLinkTp();
                        if(ContainColour(hitPosition, rightBlueRay2))
                        {
                            Move(11);

                        }

                    }

                    if (ContainRoad(rightBlueRoad3)&&ContainColour(hitPosition, rightBlueRay3))
                    {
                        Move(11);
                    }
                }
                
                
                break;
            // No glide or moves are wired for this value, and Status never produces it.
            case "top":
                
                break;
        }

    }

    /// <summary>
    /// 相机旋转   ,相机的粗略旋转
    /// </summary>
    void camerarotate()
    {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            // Touch drags are read through the Mouse X and Mouse Y axes at 2.5 degrees per unit. Y
            // is negated, so dragging upward lowers the pitch angle.
            float rotationhorizontal = Input.GetAxis("Mouse X");
            float rotationvertical = -Input.GetAxis("Mouse Y");
            {
                transform.RotateAround(target.transform.position , Vector3.up, rotationhorizontal * 2.5f);
                // Pitch moves freely from 0 to 75. Between 75 and 90 only negative input, which
                // lowers x, is allowed; at 300 or more, above the horizon, only non-negative input
                // is. A pitch outside the band can therefore only move back toward it.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                    transform.RotateAround(target.transform.position , transform.right, rotationvertical * 2.5f);
                }
                else if (transform.eulerAngles.x > 75 && rotationvertical < 0 && transform.eulerAngles.x <= 90)
                {
                    transform.RotateAround(target.transform.position , transform.right, rotationvertical * 2.5f);
                }
                else if (transform.eulerAngles.x >= 300 && rotationvertical >= 0)
                {
                    transform.RotateAround(target.transform.position , transform.right, rotationvertical * 2.5f);
                }

            }

            return;
        }

        // Pitch in (75, 180] is the looking-down range: yaw is left free here, and Status picks no
        // side.
        if (transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180)
        {
            return;
        }

        // Without a drag, each branch nudges yaw by rotateSpeed per frame toward the nearest
        // multiple of 90. For example, at a yaw of 100 it turns down toward 90, and at 140 it
        // turns up toward 180. The 180 band ends at 225.
        if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
        {
            // Each if re-reads the yaw after the one before it, so yaw settles within one step of
            // a multiple of 90 rather than exactly on it. With rotateSpeed 1 and yaw 89.5, the
            // 45–90 branch lifts it to 90.5 and the 90–135 branch drops it back to 89.5 in the
            // same call.
            transform.RotateAround(target.transform.position , Vector3.down, rotateSpeed);
        }

        if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
        {
            transform.RotateAround(target.transform.position , Vector3.up, rotateSpeed);
        }

        if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
        {
            transform.RotateAround(target.transform.position , Vector3.up, rotateSpeed);
        }

        if (transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 135)
        {
            transform.RotateAround(target.transform.position , Vector3.down, rotateSpeed);
        }

        if (transform.eulerAngles.y >= 135 && transform.eulerAngles.y < 180)
        {
            transform.RotateAround(target.transform.position , Vector3.up, rotateSpeed);
        }

        if (transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
        {
            transform.RotateAround(target.transform.position , Vector3.down, rotateSpeed);
        }
        if (transform.eulerAngles.y >= 225 && transform.eulerAngles.y < 270)
        {
            transform.RotateAround(target.transform.position , Vector3.up, rotateSpeed);
        }
        if (transform.eulerAngles.y >= 270 && transform.eulerAngles.y < 315)
        {
            transform.RotateAround(target.transform.position , Vector3.down, rotateSpeed);
        }
    }



    /// <summary>
    /// 判断相机所处区域
    /// </summary>
    void Status()
    {
        if (!(transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180))
        {
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }

            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }

            if ((transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)||(transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360))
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
    /// 判断是否碰撞道路
    /// </summary>
    /// <param name="tf">地板数组</param>
    bool ContainRoad(Transform[] tf)
    {
        
        if (tf != null)
        {
                foreach (Transform daoluo in tf)
            {
                if (hitColour.transform != null && hitColour.transform == daoluo)
                {
                    return true;
                }
            }
            
        }

        return false;
    }

    /// <summary>
    /// Same membership test against any hit; Update passes the last click. A null array gives
    /// false.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform daoluo in tf)
            {
                if (hit.transform == daoluo)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Every element needs a Collider, since the result of GetComponent is used without a check.
    /// </summary>
    void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform daoluo in tf)
            {
                daoluo.GetComponent<Collider>().enabled = true;
            }
        }
    }

    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform daoluo in tf)
            {
                daoluo.GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Touches direct children only and skips those without a Collider; grandchildren keep their
    /// state.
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
    /// Every element needs an OffMeshLink. Activated links stay on until the free view runs
    /// CloseAllOffMeshLink.
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if(offMeshLinkTF!=null)
        foreach (Transform link in offMeshLinkTF)
        {
            link.GetComponent<OffMeshLink>().activated = true;
        }
    }

    void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform link in offMeshLinkTF)
            {
                link.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }

    void CloseAllOffMeshLink(Transform tf)
    {
        // GetComponentsInChildren also returns tf's own link and, by default, skips inactive
        // objects.
        OffMeshLink[] links = tf.GetComponentsInChildren<OffMeshLink>();
        foreach (OffMeshLink link in links)
        {
            link.activated = false;
        }
    }



    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="layerMaskNum">开启的层</param>
    void Move(int layerMaskNum)
    {
        // When the last click hit nothing, road keeps its earlier value.
        if (hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        else
        {
            Physics.Raycast(transform.position, road-Vector3.up*1f, out hitPosition, -1);
        }

        if (layerMaskNum != -1)
        {
            // With a layer given, the tile 2 to 10 units under the player must be on that layer,
            // the release must happen this frame, and a complete path to road must exist under the
            // current areaMask.
            if (Physics.Linecast(player.transform.position -  Vector3.up*2f, player.transform.position -Vector3.up*10f,out hitRood, -1))
            {
                if (Input.GetMouseButtonUp(0)&&hitRood.transform.gameObject.layer == layerMaskNum && agent.CalculatePath(road, path) &&
                    path.status == NavMeshPathStatus.PathComplete)
                {
                    // A release after 35 or fewer held frames, with stime at 50, counts as a tap:
                    // the marker is shown and the agent is sent. After a 40-frame hold, for
                    // example, only the counter is cleared.
                    if (MouseDownTime <= 35 && click.stime == 50f)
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
        else
        {
            // Free-view variant: no layer test, but a fresh click hit is needed and the player
            // must not be on an emptyCube tile.
            if (hitPosition.transform!=null  && Input.GetMouseButtonUp(0) && agent.CalculatePath(road, path) &&
                                                                                path.status == NavMeshPathStatus.PathComplete&&!ContainRoad(emptyCube))
            {
                if (MouseDownTime <= 35 && click.stime == 50f)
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

    /// <summary>
    /// 隔门跳转
    /// </summary>
    void OffMeshLinkTp()
    {
        if (agent.isOnOffMeshLink&&sceneNum!="freedom"&&time==0)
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
    /// Warps the agent 4 units above tf[0] when the tile under the player is tf[1], or, for arrays
    /// of three or more, tf[1] or tf[2]. Elements past index 2 are never checked, and Warp moves
    /// the agent without a path.
    /// </summary>
    void RepeatPoint(Transform[] tf)
    {
        if (tf != null && tf.Length != 0)
        {
            if (tf.Length <= 2)
            {
                if (tf[1] == hitColour.transform)
                {
                    agent.Warp(tf[0].position+Vector3.up*4);
                }
            }
            else
            {
                if (tf[1] != hitColour.transform && tf[2] != hitColour.transform)
                {
                    return;
                }

                agent.Warp(tf[0].position + Vector3.up * 4);
                              
            }
        }
    }

    /// <summary>
    /// 点击后实时显示颜色
    /// </summary>
    void ChangeColour()
    {
        // A line from mainCamera to the rig that hits nothing, or hits an object off layer 8,
        // fades the three meshes to alpha 0.2.
        if(!Physics.Linecast(mainCamera.position,transform.position,out hitPlayer,-1)|| hitPlayer.transform.gameObject.layer != 8)
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b,0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b,0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b,0.2f);
        }

        if(hitColour.transform!=null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }

        // Layers 9, 10 and 11 overwrite the whole colour, alpha included, so the 0.2 fade above
        // lasts only on frames when layerNum is something else. On a layer-10 tile, for example,
        // slot 0 turns opaque red and the other slots get 0.5 alpha.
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
    /// Used in side views when the player is on none of that view's roads.
    /// </summary>
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// Turns rotateBase a quarter turn per allowed run. Each state lerps toward its target, and
    /// when the quaternion comparison counts it as arrived, it clears rotateAllow and advances
    /// rotateState.
    /// </summary>
    void RotateBaseMove()
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (!ContainRoad(disRotate1)&&!ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation == toolRotation)
                        {
                            rotateBase.rotation = firstRotation;
                        }
                    
                        if (rotateBase.rotation != secondRotation)
                        {
                            // The Lerp factor deltaTime × 4 closes about 4 × deltaTime of the
                            // remaining gap per frame; at 60 fps that is about 6.7%, so the turn
                            // eases out.
                            rotateBase.transform.rotation =
                                Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime*4f);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 2;
                        }
                    }
                    else
                    {
                        // A blocked turn is cancelled rather than queued; the handle animation
                        // plays only if animPlayAllow was set.
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
            
                    break;
                case 2:
                    if(!ContainRoad(disRotate2)&&!ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != thirdRotation)
                        {
                            rotateBase.transform.rotation =
                                Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime*4f);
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
                    if (!ContainRoad(disRotate3)&&!ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != forthRotation)
                        {
                            rotateBase.transform.rotation =
                                Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime*4f);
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
                    if (!ContainRoad(disRotate1)&&!ContainRoad(rotateTrigger))
                    {
                        if (rotateBase.rotation != toolRotation)
                        {
                            rotateBase.transform.rotation =
                                Quaternion.Lerp(rotateBase.rotation, toolRotation, Time.deltaTime*4f);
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
        // Runs on every frame the player stands on finalPoint, so the panel is reactivated and the
        // file reread and rewritten on each of those frames.
        if (hitColour.transform != null && hitColour.transform == finalPoint)
        {
            
            
            // The file is Level.txt inside persistentDataPath. Reading and writing must both use
            // this exact string to hit the same file. StreamReader throws if the file does not
            // exist yet.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
            panel.SetActive(true);
            StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
     
            string jsonConfig = reader.ReadToEnd(); // jsonConfig JSON文本
            reader.Close();
            reader.Dispose();

            // 使用Unity的JsonUtility把拿到的JSON文本解析到Level C#类对象实例放到LevelConfig中
            Level LevelConfig = JsonUtility.FromJson<Level>(jsonConfig);

          
            // Only level14 is set; the whole object is then serialized back.
            LevelConfig.level14 = 1;

       
            string json = JsonUtility.ToJson(LevelConfig);

            // CreateText replaces the file's contents with the new JSON.
            StreamWriter sw = file.CreateText();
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
    /// Shows the marker one unit above road and plays its clip. Move calls this just before
    /// SetDestination, so road is already set.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");

    }
}

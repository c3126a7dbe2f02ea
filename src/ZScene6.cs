/*
 * Runs one puzzle scene in which the object holding this script acts as an orbiting camera rig, a
 * NavMeshAgent player walks where the user taps, and a base turns in 90-degree steps when its
 * handle is tapped. Each frame Update casts a line down from the player into hitColour, and
 * ContainRoad, ChangeColour, RepeatPoint, RotateBaseMove, Move and FinalTarget all read that
 * shared hit. A double click switches between the free orbit mode and one of four fixed side
 * views, which Status picks from the camera's yaw. sceneNum holds the current mode, and the switch
 * at the end of Update applies that mode's rules. In a side view the camera glides to a fixed
 * pose, then colliders, NavMesh area masks and off-mesh links are switched, and taps move the
 * player only in the cases that side and rotateState allow. Standing on finalPoint shows a panel
 * and sets a flag in a JSON save file.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;


#pragma warning disable 0219
#pragma warning disable 0618
#pragma warning disable 0168


/// <summary>
/// Start needs a MouseClick component on this object, Animation components on the player,
/// rotatehandle and sanjiao, and every public Transform used by Update assigned in the scene.
/// </summary>
public class ZScene6 : MonoBehaviour
{
    /// <summary>
    /// playerCamera is not driven on its own: each frame it copies this rig's position and angles.
    /// </summary>
    public Transform player;
    public Transform playerCamera;

    /// <summary>
    /// On entering a side view all colliders under this parent are turned off, and they are turned
    /// on again when returning to free mode.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// In free mode every OffMeshLink under this parent is deactivated each frame, so links only
    /// work while a side view re-enables them.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    /// <summary>
    /// rotateBase is what RotateBaseMove turns; rotatehandle is the object a tap must hit to
    /// request a turn.
    /// </summary>
    public Transform rotateBase;
    public Transform rotatehandle;
    NavMeshAgent agent;

    /// <summary>
    /// Holds the mode that the switch in Update runs: "freedom", "front", "back", "left" or "right"
    /// as set by Start, Status and the double-click branch.
    /// </summary>
    string sceneNum;


    /// <summary>
    /// Frame countdown for OffMeshLinkTp: it starts at 50, drops by one each frame until 0, and a
    /// completed link sets it to 10.
    /// </summary>
    int time = 50;

    MouseClick click;

    /// <summary>
    /// Free-mode pose saved when entering a side view and written back when leaving it.
    /// </summary>
    Vector3 position;
    Vector3 angle;

    /// <summary>
    /// Position speed in units per second and angle speed in degrees per second used by
    /// Vector3.MoveTowards while gliding into a side view.
    /// </summary>
    float screenSpeed = 150f;
    float screenSpeed1 = 50f;

    /// <summary>
    /// Each side pose sits 70 units from the origin at height 25 with a yaw that faces the origin;
    /// front at z = 70 uses yaw 180 to look back along -z.
    /// </summary>
    Vector3 frontAngle = new Vector3(0f, 180f, 0f);
    Vector3 frontPosition = new Vector3(0f, 25f, 70f);

    Vector3 backAngle = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Same pose as backAngle but with yaw 360, used as the goal when the yaw starts between 315
    /// and 360.
    /// </summary>
    Vector3 backAngle2 = new Vector3(0f, 360f, 0f);
    Vector3 backPosition = new Vector3(0f, 25f, -70f);

    Vector3 leftAngle = new Vector3(0f, 270f, 0f);
    Vector3 leftPosition = new Vector3(70f, 25f, 0f);

    Vector3 rightAngle = new Vector3(0f, 90f, 0f);
    Vector3 rightPosition = new Vector3(-70f, 25f, 0f);

    Vector3 topAngle = new Vector3(90f, 0f, 0f);
    Vector3 topPosition = new Vector3(0f, 50f, .0f);


    /// <summary>
    /// The four resting rotations of rotateBase, 90 degrees apart about z; rotateState n means the
    /// base rests at the nth one, starting from firstRotation.
    /// </summary>
    Quaternion firstRotation = Quaternion.Euler(-90, 0, 0);
    Quaternion secondRotation = Quaternion.Euler(-90, 0, 90);
    Quaternion thirdRotation = Quaternion.Euler(-90, 0, 180);
    Quaternion forthRotation = Quaternion.Euler(-90, 0, 270);

    /// <summary>
    /// Ranges over 1 to 4 and advances by one, wrapping 4 to 1, each time RotateBaseMove finishes a
    /// turn.
    /// </summary>
    int rotateState = 1;


    /// <summary>
    /// rotateAllow is 1 while a turn is requested; animPlayAllow lets the refusal clip play once
    /// for that request. Both are set together by a handle tap.
    /// </summary>
    int rotateAllow;
    int animPlayAllow;

    /// <summary>
    /// Tiles whose red marking is cleared by ChangeWhite in certain rotateStates of each side view.
    /// </summary>
    public Transform[] specialCube1;
    public Transform[] specialCube2;

    /// <summary>
    /// Per-side sets: allXRedRoad colliders enabled in that view, XRedRoad tiles on which taps can
    /// move, XRedRay click targets that are accepted, XCloseObject colliders turned off and
    /// XOffMeshlink links turned on while on a red tile, and XRepeatPoint for RepeatPoint.
    /// </summary>
    public Transform[] allFrontRedRoad;
    public Transform[] frontOffMeshlink;
    public Transform[] frontRedRay;
    public Transform[] frontRedRoad;
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;
    /// <summary>
    /// NavMesh area-mask bit subtracted from allLayer to keep the agent off the opposite side's
    /// area.
    /// </summary>
    int frontLayer = 8;

    public Transform[] allBackRedRoad;
    public Transform[] backOffMeshlink;
    public Transform[] backRedRay;
    public Transform[] backRedRoad;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;
    int backLayer = 16;

    public Transform[] allRightRedRoad;
    public Transform[] rightOffMeshlink;
    /// <summary>
    /// The right side has three sets: the plain set in rotateState 4, set 1 in state 1 and set 2 in
    /// state 3.
    /// </summary>
    public Transform[] rightOffMeshlink1;
    public Transform[] rightOffMeshlink2;
    public Transform[] rightRedRay;
    public Transform[] rightRedRoad;
    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1;
    public Transform[] rightRedRay2;
    public Transform[] rightRedRoad2;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;

    /// <summary>
    /// Tiles that turn the marking white on the right side when rotateState is 3.
    /// </summary>
    public Transform[] rightSpecial;

    int rightLayer = 32;

    public Transform[] allLeftRedRoad;
    public Transform[] leftOffMeshlink;
    public Transform[] leftRedRay;
    public Transform[] leftRedRoad;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;

    /// <summary>
    /// Tiles that turn the marking white on the left side when rotateState is 1 or 3.
    /// </summary>
    public Transform[] leftSpecial;

    int leftLayer = 64;

    Animation handleAnim;

    /// <summary>
    /// Area mask given to the agent; 1 after Start and rewritten by the free and front/back cases.
    /// </summary>
    int navLayer;

    /// <summary>
    /// Equals 1 + 8 + 16 + 32 + 64, every area bit used here, so subtracting one side bit removes
    /// just that area.
    /// </summary>
    int allLayer = 121;

    /// <summary>
    /// Frames the left button has been held; Move treats a release after 35 frames or fewer as a
    /// tap.
    /// </summary>
    int MouseDownTime = 0;

    /// <summary>
    /// hitColour is the object under the player, refreshed each frame; hitHandle is the last tap's
    /// hit on physics layer 1.
    /// </summary>
    RaycastHit hitColour;
    RaycastHit hitHandle;

    /// <summary>
    /// Only indices 0 to 2 are filled in Start and used by the colour methods.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];

    /// <summary>
    /// Each colour pair shares its RGB and differs only in alpha, 1 versus 0.5.
    /// </summary>
    Color white = new Color(212 / 255f, 191 / 255f, 164 / 255f, 1f);
    Color whiteTransparent = new Color(212 / 255f, 191 / 255f, 164 / 255f, 0.5f);
    Color red = new Color(229 / 255f, 135 / 255f, 128 / 255f, 1f);
    Color redTransparent = new Color(229 / 255f, 135 / 255f, 128 / 255f, 0.5f);
    Color test = new Color(229 / 255f, 112 / 255f, 128 / 255f, 1f);

    /// <summary>
    /// While the player's tile is in disRotateN for the current state N, or in moveTrigger,
    /// RotateBaseMove refuses to turn the base.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] moveTrigger;


    /// <summary>
    /// 0 until RepeatPoint has run once in the current side view; reset on each entry.
    /// </summary>
    int repeatPointCount = 0;

    /// <summary>
    /// light follows the rig with 15 more degrees of pitch; target is the orbit centre; rotateSpeed
    /// is the snap drift in degrees per frame.
    /// </summary>
    public Transform light;
    public Transform target;
    public float rotateSpeed;

    RaycastHit hitRood;
    /// <summary>
    /// hitPosition is the last tap's hit on any layer, and ray is the ray of the last mouse
    /// release; Move reuses both.
    /// </summary>
    RaycastHit hitPosition;
    Ray ray;

    NavMeshPath path;

    /// <summary>
    /// Position of the tapped object, where PlaySanJiao puts the marker.
    /// </summary>
    Vector3 road;

    Animation anim;

    /// <summary>
    /// Physics layer of the last tile under the player; it keeps its old value on frames with
    /// nothing below.
    /// </summary>
    int layerNum = 0;

    /// <summary>
    /// Start point of the line ChangeColour casts toward the rig to test whether the player is
    /// hidden.
    /// </summary>
    public Transform mainCamera;
    RaycastHit hitPlayer;


    public Transform finalPoint;

    public GameObject panel;

    public GameObject sanjiao;
    Animation sanjiaoAnim;

    // Use this for initialization
    void Start()
    {
        // Transform.Find with a plain name looks only at direct children, so the player needs
        // children with these exact names and MeshRenderers on them.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();

        anim = player.GetComponent<Animation>();

        layerNum = 0;

        // Stays 1 only until the first free-mode frame sets it to allLayer.
        navLayer = 1;

        // The scene opens in free orbit mode.
        sceneNum = "freedom";
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();

        path = new NavMeshPath();

        handleAnim = rotatehandle.GetComponent<Animation>();

        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }

    // Update is called once per frame
    void Update()
    {
        // Runs before the linecast below, so it checks the tile found on the previous frame.
        FinalTarget();

        click.AllowMove();

        print(rotateState);

        anim.Play("菱形");

        // Casts from 1 to 10 units below the player against every layer; when nothing is hit,
        // hitColour.transform is null, and every reader checks for that.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out this.hitColour, -1);

        // Camera and light follow the rig's pose, so moving this transform is how both views are
        // steered.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;

        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);
        // Runs before this frame's tap is handled, so a handle tap starts the turn on the next
        // frame.
        RotateBaseMove();
        // On the press frame GetMouseButton is true as well, so the count goes to 1 and is then
        // reset to 0; it counts only the frames held after the press.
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
            // Stored in a field because Move casts the same ray again later in this frame.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);



            Physics.Raycast(ray, out this.hitPosition, 1000, -1);
            // Mask 2 selects only physics layer 1, so the handle needs a collider on that layer
            // for the tap to request a turn.
            Physics.Raycast(ray, out this.hitHandle, 1000, 2);
            if (hitHandle.transform != null)
            {
                if (hitHandle.transform == rotatehandle)
                {
                    rotateAllow = 1;
                    animPlayAllow = 1;
                }
            }
        }


        // Counts down to 0 and then stays there until OffMeshLinkTp sets it again.
        if (time != 0)
        {
            time--;
        }

        if (this.click.DoubleClick())
        {
            // Move accepts a tap only while click.stime is 50, so setting 0 here keeps the double
            // click from also acting as a tap.
            click.stime = 0;
            if (this.hitColour.transform != null)
            {
                if (this.hitColour.transform.tag == "SpecialPosition" && rotateState == 4)
                {
                    // Turning the agent off and on drops its current path before it is sent to the
                    // tile it stands on, so it stops where it is.
                    agent.enabled = false;
                    agent.enabled = true;
                    this.agent.SetDestination(hitColour.transform.GetChild(0).transform.position);
                }
                else
                {
                    agent.enabled = false;
                    agent.enabled = true;
                    this.agent.SetDestination(hitColour.transform.position);
                }

            }

            if (sceneNum == "freedom")
            {
                // Saves the free pose and turns colliders off before Status picks a side; only
                // layer 8 renders in the side view, since 256 is the bit for layer 8.
                CloseAllTrigger(AllTrigerFather);

                repeatPointCount = 0;
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                position = transform.position;
                angle = transform.eulerAngles;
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
                // Leaving a side view restores all layers, the colliders and the saved free pose.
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
                // Free mode turns off every link, allows the full area mask, updates the line
                // colours, runs the orbit drift or drag, and accepts taps without a layer check.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                navLayer = allLayer;
                this.agent.areaMask = navLayer;
                ChangeColour();
                camerarotate();
                Move(-1);

                break;
            case "front":
                OpenTrigger(allFrontRedRoad);
                // Glides every frame until the pose matches exactly; MoveTowards lands on the
                // goal, so the glide ends.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // eulerAngles reports negative pitch as above 180, for example 350 for -10.
                    // Setting it to 1 stops MoveTowards from turning the long way through 180.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // Runs once per side view, on the first frame after arrival. For front, the
                    // mask becomes 121 - 16 = 105, which leaves out the back area.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;

                        navLayer = allLayer - backLayer;
                        this.agent.areaMask = navLayer;
                    }
                    // Off the side's red tiles, the marking on the player goes white.
                    if (!ContainRoad(allFrontRedRoad))
                    {
                        ChangeWhite();
                    }

                    if (rotateState == 1 || rotateState == 3)
                    {
                        if (ContainRoad(specialCube1) || ContainRoad(specialCube2))
                        {
                            ChangeWhite();
                        }
                    }


                    // On a red tile, a tap counts only if it hit one of the side's red targets;
                    // Move(10) also needs physics layer 10 under the player.
                    if (ContainRoad(frontRedRoad))
                    {
                        if (ContainColour(hitPosition, frontRedRay))
                        {
                            Move(10);
                        }
                        CloseTrigger(frontCloseObject);
                        OpenOffMeshLink(frontOffMeshlink);
                        OffMeshLinkTp();
                    }
                }

                break;
            case "back":
                OpenTrigger(allBackRedRoad);
                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // From yaw 350, aiming at 360 turns 10 degrees up, whereas aiming at 0 would
                    // sweep 350 degrees down through 180.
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

                    // Set on every arrived frame: 121 - 8 = 113, which keeps the agent out of the
                    // front area.
                    navLayer = allLayer - frontLayer;
                    this.agent.areaMask = navLayer;

                    if (!ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }

                    if (rotateState == 1 || rotateState == 3)
                    {
                        if (ContainRoad(specialCube1) || ContainRoad(specialCube2))
                        {
                            ChangeWhite();
                        }
                    }

                    if (ContainRoad(backRedRoad))
                    {
                        if (ContainColour(hitPosition, backRedRay))
                        {

                            Move(10);
                        }
                        CloseTrigger(backCloseObject);
                        OpenOffMeshLink(backOffMeshlink);

                    }

                }
                break;
            case "left":
                OpenTrigger(allLeftRedRoad);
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
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;

                    }



                    // Left and right do not change the area mask, so it keeps the 121 set by the
                    // free mode.
                    if (!ContainRoad(allLeftRedRoad))
                    {
                        ChangeWhite();
                    }

                    if (rotateState == 2 || rotateState == 4)
                    {
                        if (ContainRoad(specialCube1) || ContainRoad(specialCube2))
                        {
                            ChangeWhite();
                        }
                    }

                    if (ContainRoad(leftSpecial))
                    {
                        if (rotateState == 1 || rotateState == 3)
                        {
                            ChangeWhite();
                        }
                    }

                    // The left path opens only when the base rests in state 2 or 4.
                    if (rotateState == 2 || rotateState == 4)
                    {
                        if (ContainRoad(leftRedRoad))
                        {
                            if (ContainColour(hitPosition, leftRedRay))
                            {

                                Move(10);
                            }
                            CloseTrigger(leftCloseObject);
                            OpenOffMeshLink(leftOffMeshlink);
                            OffMeshLinkTp();
                        }

                    }
                }
                break;
            case "right":
                OpenTrigger(allRightRedRoad);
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

                    if (!ContainRoad(allRightRedRoad))
                    {
                        ChangeWhite();
                    }

                    // On the right, specialCube2 alone clears the marking, in states 2 and 4.
                    if (rotateState == 2 || rotateState == 4)
                    {
                        if (ContainRoad(specialCube2))
                        {
                            ChangeWhite();
                        }
                    }

                    if (ContainRoad(rightSpecial))
                    {
                        if (rotateState == 3)
                        {
                            ChangeWhite();
                        }
                    }


                    // In state 4 the plain right set is used, and rightCloseObject colliders are
                    // turned off.
                    if (rotateState == 4)
                    {
                        if (ContainRoad(rightRedRoad))
                        {
                            if (ContainColour(hitPosition, rightRedRay))
                            {

                                Move(10);

                            }
                            CloseTrigger(rightCloseObject);
                            OpenOffMeshLink(rightOffMeshlink);
                            OffMeshLinkTp();
                        }
                    }

                    // State 1 uses set 1; unlike states 3 and 4 it leaves the rightCloseObject
                    // colliders on.
                    if (rotateState == 1)
                    {
                        if (ContainRoad(rightRedRoad1))
                        {
                            if (ContainColour(hitPosition, rightRedRay1))
                            {
                                Move(10);
                            }

                            OpenOffMeshLink(rightOffMeshlink1);
                            OffMeshLinkTp();


                        }
                    }

                    // State 3 uses set 2 and also turns rightCloseObject off.
                    if (rotateState == 3)
                    {


                        if (ContainRoad(rightRedRoad2))
                        {
                            if (ContainColour(hitPosition, rightRedRay2))
                            {
                                Move(10);
                            }
                            CloseTrigger(rightCloseObject);
                            OpenOffMeshLink(rightOffMeshlink2);
                            OffMeshLinkTp();


                        }
                    }

                }
                break;
            case "top":
                break;
        }


    }

    /// <summary>
    /// Either applies a one-finger drag as orbit and returns, or, with no drag, lets the yaw drift
    /// toward the nearest side.
    /// </summary>
    void camerarotate()
    {

        if (Input.touchCount == 1)
        {
            float Horizontal, Vertical;
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                Horizontal = Input.GetAxis("Mouse X");
                Vertical = -Input.GetAxis("Mouse Y");

                // Yaw turns about world up through the target, 2.5 degrees per unit of horizontal
                // axis.
                this.transform.RotateAround(this.target.transform.position, Vector3.up, (Horizontal) * 2.5f);


                // Pitch turns freely between 0 and 75. Above 75 it may only fall, and at 300 or
                // more it may only rise. Example: at pitch 80, a Vertical of -0.4 turns by -1
                // degree, toward 79.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                    transform.RotateAround(this.target.transform.position, this.transform.right, (Vertical) * 2.5f);

                }
                else
                {

                    if (transform.eulerAngles.x > 75 && Vertical < 0 && transform.eulerAngles.x <= 90)
                    {
                        transform.RotateAround(this.target.transform.position, this.transform.right, (Vertical) * 2.5f);

                    }

                    if (transform.eulerAngles.x >= 300 && Vertical >= 0)
                    {
                        transform.RotateAround(this.target.transform.position, this.transform.right, (Vertical) * 2.5f);
                    }
                }




                // Returning here means the snap drift below never runs on a frame with a drag.
                return;
            }
        }

        // With no drag, yaw drifts by rotateSpeed toward the nearest multiple of 90. For example,
        // 30 turns down toward 0 and 60 turns up toward 90.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.down, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.up, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 45 && transform.eulerAngles.y < 90)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.up, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 90 && transform.eulerAngles.y < 135)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.down, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 135 && transform.eulerAngles.y < 180)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.up, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 180 && transform.eulerAngles.y < 225)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.down, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 225 && transform.eulerAngles.y < 270)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.up, this.rotateSpeed);
            }
            if (transform.eulerAngles.y >= 270 && transform.eulerAngles.y < 315)
            {
                this.transform.RotateAround(this.target.transform.position, Vector3.down, this.rotateSpeed);
            }
        }


    }

    /// <summary>
    /// Picks the side from yaw in 90-degree sectors centred on 180 (front), 270 (left), 0 (back)
    /// and 90 (right). If the pitch is between 75 and 180, sceneNum stays "freedom" and the
    /// orbit view is kept.
    /// </summary>
    private void Status()
    {
        // Status reads the pose only when the double click happens; it does not run on other
        // frames.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
        {
            if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
            {
                sceneNum = "front";
            }
            if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
            {
                sceneNum = "left";
            }
            // eulerAngles gives yaw in 0 to 360, so the back sector around 0 needs the two ranges
            // 0 to 45 and 315 to 360.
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
    /// Returns true when the tile under the player is one of the entries; a null or empty array
    /// gives false.
    /// </summary>
    bool ContainRoad(Transform[] tf)
    {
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
    /// Same test as ContainRoad but against a given hit, here the last tap's hit.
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

    /// <summary>
    /// Every entry needs a Collider, since the result of GetComponent is used directly.
    /// </summary>
    void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform t in tf)
            {
                t.GetComponent<Collider>().enabled = true;
            }
        }
    }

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
    /// GetComponentsInChildren also returns the parent's own collider; by default it skips inactive
    /// objects.
    /// </summary>
    void OpenAllTrigger(Transform tf)
    {
        foreach (Collider co in tf.GetComponentsInChildren<Collider>())
        {
            co.enabled = true;
        }
    }

    void CloseAllTrigger(Transform tf)
    {
        foreach (Collider co in tf.GetComponentsInChildren<Collider>())
        {
            co.enabled = false;
        }
    }

    /// <summary>
    /// Every entry needs an OffMeshLink component; a null array does nothing.
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform t in offMeshLinkTF)
            {
                t.GetComponent<OffMeshLink>().activated = true;
            }

        }
    }

    void CloseOffMeshlink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform t in offMeshLinkTF)
            {
                t.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }

    /// <summary>
    /// Deactivates every OffMeshLink found on the parent and its active children.
    /// </summary>
    void CloseAllOffMeshLink(Transform tf)
    {
        foreach (OffMeshLink co in tf.GetComponentsInChildren<OffMeshLink>())
        {
            co.activated = false;
        }
    }

    /// <summary>
    /// Sends the agent to the last tap when the tap passes every check. With -1 there is no check
    /// on what the player stands on; otherwise the object below must be on that physics layer.
    /// </summary>
    void Move(int layerMaskNum)
    {
        if (hitPosition.transform != null)
        {
            // Taken before the re-cast below, so it holds the tap hit that PlaySanJiao uses for
            // the marker.
            road = hitPosition.transform.position;
        }

        // While the base is turning, the agent keeps being sent back to the tile it stands on, so
        // it holds still on the moving platform, while there is a tile under it.
        if (rotateAllow == 1 && hitColour.transform != null)
        {

            if (hitColour.transform.tag == "SpecialPosition" && rotateState == 4)
            {
                this.agent.SetDestination(hitColour.transform.GetChild(0).transform.position);
            }
            else
            {
                this.agent.SetDestination(hitColour.transform.position);
            }
        }

        if (layerMaskNum != -1)
        {
            // Casts from 3 to 10 units below the player into hitRood; this checks the layer, while
            // hitColour checks the tile.
            if (Physics.Linecast(player.transform.position - 3 * Vector3.up, player.transform.position - 10 * Vector3.up, out this.hitRood, -1))
            {

                // Re-casts the ray stored at the last release, refreshing hitPosition.
                if (Physics.Raycast(ray, out this.hitPosition, 1000, -1))
                {
                    // True only on the release frame, so a tap moves the agent at most once.
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (hitRood.transform.gameObject.layer == layerMaskNum)
                        {
                            // Only a complete NavMesh path is followed; partial or failed paths
                            // leave the agent's current destination unchanged.
                            if (agent.CalculatePath(hitPosition.transform.position, path))
                            {
                                if (path.status == NavMeshPathStatus.PathComplete)
                                {
                                    // Example: a release after 20 held frames with click.stime at
                                    // 50 moves the agent; after 40 frames only the counter is
                                    // reset.
                                    if (MouseDownTime <= 35 && click.stime == 50)
                                    {
                                        if (hitPosition.transform.tag == "SpecialPosition" && rotateState == 4)
                                        {
                                            PlaySanJiao();

                                            agent.SetDestination(hitPosition.transform.GetChild(0).transform.position);
                                        }
                                        else
                                        {
                                            PlaySanJiao();

                                            agent.SetDestination(hitPosition.transform.position);
                                        }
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
            }

        }
        else
        {
            // Free mode needs a previous tap hit before it re-casts.
            if (hitPosition.transform != null)
            {
                if (Physics.Raycast(ray, out this.hitPosition, 1000, -1))
                {
                    if (Input.GetMouseButtonUp(0))
                    {
                        if (agent.CalculatePath(hitPosition.transform.position, path))
                        {
                            if (path.status == NavMeshPathStatus.PathComplete)
                            {
                                if (MouseDownTime <= 35 && click.stime == 50)
                                {
                                    if (hitPosition.transform.tag == "SpecialPosition" && rotateState == 4)
                                    {
                                        PlaySanJiao();

                                        agent.SetDestination(hitPosition.transform.GetChild(0).transform.position);
                                    }
                                    else
                                    {
                                        PlaySanJiao();

                                        agent.SetDestination(hitPosition.transform.position);
                                    }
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
        }

    }

    /// <summary>
    /// Jumps the agent across an active link once it is within 5.5 units of either end, instead of
    /// letting it walk the link.
    /// </summary>
    void OffMeshLinkTp()
    {
        if (agent.isOnOffMeshLink)
        {
            // Acts only in side views and when the countdown is 0, then sets a 10-frame wait
            // before the next jump.
            if (sceneNum != "freedom" && time == 0)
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
    }

    /// <summary>
    /// Warps the agent to 4 units above tf[0] when it stands on tf[1], or on tf[2] when the array
    /// has three or more entries; entries after index 2 are not checked.
    /// </summary>
    void RepeatPoint(Transform[] tf)
    {
        if (tf != null)
        {
            if (tf.Length != 0)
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

    /// <summary>
    /// Sets the three line colours from occlusion and from the layer under the player.
    /// </summary>
    void ChangeColour()
    {
        // When the line from the main camera to the rig hits nothing, or its first hit is not on
        // layer 8, all three lines fade to alpha 0.2 with their RGB kept.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) || hitPlayer.transform.gameObject.layer != 8)
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
        }

        // With nothing under the player, layerNum keeps its old value, so the last colours stay.
        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;

        }
        // Layers 9 and 10 set full colours with their own alpha, which replaces the 0.2 fade
        // above.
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
    /// <summary>
    /// First line opaque, other two half transparent, all in the same beige RGB.
    /// </summary>
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// Runs each frame: while a turn is requested it moves the base toward the next stop, or
    /// refuses the turn and plays the handle clip.
    /// </summary>
    void RotateBaseMove()
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    // A turn starts only if the player's tile is in neither disRotate1 nor
                    // moveTrigger; the same pattern holds in states 2 to 4.
                    if (!ContainRoad(disRotate1) && !ContainRoad(moveTrigger))
                    {
                        if (rotateBase.rotation != secondRotation)
                        {
                            // Lerp with t = deltaTime * 4 covers a fixed share of the remaining
                            // angle each frame; at 60 fps about 6.7 percent. Unity's quaternion !=
                            // compares within a small tolerance, so the loop does reach the else
                            // branch.
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            // Arrival clears the request and records the new resting state.
                            rotateAllow = 0;
                            rotateState = 2;

                        }


                    }
                    else
                    {
                        // A refused turn plays the handle clip once and clears the request; a new
                        // tap is needed to try again.
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;

                        }
                    }
                    break;
                case 2:
                    if (!ContainRoad(disRotate2) && !ContainRoad(moveTrigger))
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
                    if (!ContainRoad(disRotate3) && !ContainRoad(moveTrigger))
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
                    if (!ContainRoad(disRotate4) && !ContainRoad(moveTrigger))
                    {

                        // A rotation equal to the 360-degree form is replaced by the 0-degree form
                        // before the approach to firstRotation.
                        if (rotateBase.rotation == Quaternion.Euler(-90, 0, 360))
                        {
                            rotateBase.rotation = Quaternion.Euler(-90, 0, 0);
                        }

                        if (rotateBase.rotation != firstRotation)
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, firstRotation, Time.deltaTime * 4);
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
    /// Runs every frame, and while the player stands on finalPoint it repeats the read and write
    /// each time.
    /// </summary>
    void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                // The file is Level.txt inside persistentDataPath. The reader below and the
                // writer must use this same string.
                FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/Level.txt");


                // The panel is shown before the file is read.
                panel.SetActive(true);


                // StreamReader throws if the file is missing, so the save must already exist.
                StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string json = reader.ReadToEnd();
                reader.Close();
                reader.Dispose();


                // The saved file must already exist and hold the other fields. Only level7 is
                // changed before writing back.
                Level currentlevel = JsonUtility.FromJson<Level>(json);
                currentlevel.level7 = 1;
                string jsonData = JsonUtility.ToJson(currentlevel);
                //创建Json文件
                StreamWriter sw = fileInfo.CreateText();
                // CreateText replaces the file's old contents with the new JSON.
                sw.Write(jsonData);
                sw.Close();
                sw.Dispose();
            }
        }
    }

    /// <summary>
    /// Appends the file name directly to streamingAssetsPath and returns the result.
    /// </summary>
    private string JsonPath()  //获取文件路径
    {

        return Application.streamingAssetsPath + "Level.json";
    }

    /// <summary>
    /// Shows the marker 1 unit above road and plays its clip; road comes from the tap hit taken at
    /// the start of Move.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }


}

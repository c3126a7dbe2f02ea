/*
 * Drives a Unity tutorial level in which a NavMeshAgent player walks to clicked objects. Each
 * frame it finds the ground object under the player with a short downward linecast and moves a
 * five-step hint sequence forward or back from that and from the view's yaw. A double-click
 * switches between a free orbiting view and one of four fixed side views, which Status picks from
 * the current yaw. A side view first glides this object into a preset pose, then narrows the
 * agent's area mask, opens that side's colliders and off-mesh links, and accepts clicks only on
 * that side's listed objects. The shared RaycastHit fields hitColour (ground under the player) and
 * hitPosition (last click release) feed most helpers, so Update refreshes them before its per-view
 * switch runs.
 */
using UnityEngine;
using UnityEngine.AI;
using System.IO;

public class JiaoChen1 : MonoBehaviour
{
    /// <summary>
    /// Root of the controlled character; Start reads its NavMeshAgent, its Animation and three
    /// child renderers named Line001 to Line003 from it.
    /// </summary>
    public Transform player;
    /// <summary>
    /// Copies this object's position and rotation every frame, so the rig that camerarotate orbits
    /// and the side views glide is this script's own transform.
    /// </summary>
    public Transform playerCamera;

    /// <summary>
    /// Parent whose child colliders are all re-enabled when a double-click returns to the free
    /// view.
    /// </summary>
    public Transform AllTrigerFather;

    /// <summary>
    /// Parent whose child OffMeshLinks are deactivated every frame in the free view; each side view
    /// reactivates only its own links.
    /// </summary>
    public Transform AllOffMeshLinkFather;

    Animation playerAnim;
    NavMeshAgent agent;

    string sceneNum;

    /// <summary>
    /// Frame countdown used as a cooldown by OffMeshLinkTp: Update lowers it by one per frame down
    /// to 0, and finishing a link sets it to 10, so the first link can finish only after 50 frames.
    /// </summary>
    int time = 50;

    MouseClick click;
    /// <summary>
    /// Glide speeds toward a side pose: position moves at most 150 units per second, and the Euler
    /// angle vector moves at most 50 per second as one combined step.
    /// </summary>
    float screenSpeed = 150;
    float screenSpeed1 = 50;
    /// <summary>
    /// Free-view pose saved when a double-click enters a side view and restored when the next
    /// double-click leaves it.
    /// </summary>
    Vector3 position;
    Vector3 angle;

    /// <summary>
    /// Fixed view poses. Each side yaw is where camerarotate's snapping settles (back 0, right 90,
    /// front 180, left 270), and each side position sits 50 units out and 15 up, facing back across
    /// the origin.
    /// </summary>
    Vector3 frontAngle = new Vector3(0, 180, 0);
    Vector3 frontPosition = new Vector3(0, 15, 50);
    Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same as backAngle but at 360, so a yaw in [315,360) glides up to 360 instead of sweeping
    /// down through 180; for example, yaw 350 turns 10 degrees, not 350.
    /// </summary>
    Vector3 backAngle2 = new Vector3(0, 360, 0);
    Vector3 backPosition = new Vector3(0, 15, -50);
    Vector3 leftAngle = new Vector3(0, 270, 0);
    Vector3 leftPosition = new Vector3(50, 15, 0);
    Vector3 rightAngle = new Vector3(0, 90, 0);
    Vector3 rightPosition = new Vector3(-50, 15, 0);
    Vector3 topAngle = new Vector3(90, 0, 0);
    Vector3 topPosition = new Vector3(0, 35, 0);

    /// <summary>
    /// NavMesh area bits, not physics layers: 8, 16, 32 and 64 are areas 3 to 6, and allLayer 121
    /// is those four plus area 0 (1+8+16+32+64). Each side view subtracts the bit of the opposite
    /// side; for example, front uses 121-16 = 105.
    /// </summary>
    int frontLayer = 8;
    int backLayer = 16;
    int rightLayer = 32;
    int leftLayer = 64;
    int allLayer = 121;

    
    /// <summary>
    /// Per-side groups, and the back, right and left sets follow the same pattern. The
    /// all...RedRoad colliders are enabled while that view is active, and if the player stands on
    /// none of them the lines turn white. The ...RedRoad tiles are where a click can move the
    /// player from, the ...OffMeshlink links are activated then, the ...RedRay objects are the only
    /// click targets, and ...RepeatPoint holds a warp destination at index 0 and trigger tiles at 1
    /// and 2.
    /// </summary>
    public Transform[] allFrontRedRoad;
 
    public Transform[] frontOffMeshlink;

    public Transform[] frontRedRay;

    public Transform[] frontRedRoad;
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;


    public Transform[] allBackRedRoad;

    public Transform[] backOffMeshlink;

    public Transform[] backRedRay;

    public Transform[] backRedRoad;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;


    public Transform[] allRightRedRoad;
  
    public Transform[] rightOffMeshlink;

    public Transform[] rightRedRay;

    public Transform[] rightRedRoad;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;


    public Transform[] allLeftRedRoad;
   
    public Transform[] leftOffMeshlink;
   
    public Transform[] leftRedRay;
   
    public Transform[] leftRedRoad;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;


    /// <summary>
    /// Area mask last given to the agent; Update rebuilds it every frame from the current view.
    /// </summary>
    int navLayer;

    /// <summary>
    /// Hint objects for the tutorial steps, switched on and off by the partNum state machine in
    /// Update.
    /// </summary>
    public GameObject firstTxt;
    public GameObject secondTxt;
    public GameObject thirdTxt;
    public GameObject forthTxt;
    public GameObject fifthTxt;
    public GameObject sixthTxt;
    public GameObject firstCube;
    public GameObject secondCube;
    public GameObject image;
    public GameObject finalTarget;
    public GameObject whiteCube1;
    public GameObject whiteCube2;

    /// <summary>
    /// Frames the left button has been held since the press frame; Move treats a count of 35 or
    /// less as a tap.
    /// </summary>
    private int MouseDownTime ;

    private Animation sanjiaoAnim;
    private Animation firstCubeAnim;
    private Animation secondCubeAnim;
    private Animation imageAnim;
    private Animation finalTargetAnim;

    /// <summary>
    /// Current tutorial step, 1 to 5; the switch in Update moves it forward and, when the user
    /// undoes a step, back.
    /// </summary>
    int partNum = 1;

    /// <summary>
    /// Ground object found each frame by the linecast from 1 to 10 units below the player; most
    /// checks compare its transform with level objects.
    /// </summary>
    RaycastHit hitColour;

    /// <summary>
    /// Only indices 0 to 2 are filled, with the three line renderers found in Start.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];
    /// <summary>
    /// 0 until RepeatPoint has run for the current side view; a double-click into a side view
    /// resets it, so the warp check runs once per entry.
    /// </summary>
    int repeatPointCount = 0;
    /// <summary>
    /// Colour pairs for the line renderers: opaque and half-transparent versions of one light tone
    /// and one red tone.
    /// </summary>
    Color white = new Color(0.83137256f, 0.7490196f, 0.6431373f, 1);
    Color whiteTransparent = new Color(0.83137256f, 0.7490196f, 0.6431373f, 0.5f);
    Color red = new Color(0.8980392f, 0.5294118f, 0.5019608f, 1);
    Color redTransparent = new Color(0.8980392f, 0.5294118f, 0.5019608f, 0.5f);
    Color test= new Color(0.8980392f, 0.4392157f, 0.5019608f, 1);

    /// <summary>
    /// Follows this object's position each frame, with pitch raised by 15 degrees and roll set to
    /// zero.
    /// </summary>
    public Transform light;
    /// <summary>
    /// Pivot point that camerarotate orbits this object around.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Degrees per frame for the snapping rotation used when no touch drag is active.
    /// </summary>
    public float rotateSpeed;
    /// <summary>
    /// Ground under the player from Move's own linecast, which starts 2 units down instead of 1.
    /// </summary>
    RaycastHit hitRood;
    /// <summary>
    /// Result of the raycast made on the latest left-button release; it keeps that value until the
    /// next release, so later frames still see the last clicked object.
    /// </summary>
    RaycastHit hitPosition;
    Ray ray;
    
    /// <summary>
    /// Reused buffer for CalculatePath, so Move can check that a path is complete before sending
    /// the agent.
    /// </summary>
    NavMeshPath path;
    /// <summary>
    /// Destination taken from the clicked object's transform position, not from the exact hit
    /// point.
    /// </summary>
    Vector3 road;
    
    Animation anim;
    /// <summary>
    /// Layer of the ground object last seen by ChangeColour; it keeps its value while nothing is
    /// under the player.
    /// </summary>
    int layerNum=0;

    /// <summary>
    /// Start point of ChangeColour's line-of-sight check toward this object.
    /// </summary>
    public Transform mainCamera;
    RaycastHit hitPlayer;


    /// <summary>
    /// Ground object that ends the level in FinalTarget.
    /// </summary>
    public Transform finalPoint;
    public GameObject panel;

    /// <summary>
    /// Marker that PlaySanJiao shows at each accepted click destination.
    /// </summary>
    public GameObject sanjiao;
    /// <summary>
    /// Caches components once; sceneNum starts as the free view, and the navLayer value set here is
    /// replaced on the first Update.
    /// </summary>
    void Start()
    {
        // GetComponent on a missing child throws here, so the player must have all three named
        // children with MeshRenderers for the colour code to work.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;
        navLayer = 1;
        
        click = transform.GetComponent<MouseClick>();
       
        sceneNum = "freedom";
        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();
        playerAnim = player.GetComponent<Animation>();
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
        firstCubeAnim = firstCube.GetComponent<Animation>();
        secondCubeAnim = secondCube.GetComponent<Animation>();
        imageAnim = image.GetComponent<Animation>();
        finalTargetAnim = finalTarget.GetComponent<Animation>();

    }

    /// <summary>
    /// Order per frame: click handling and the final-point check, the ground linecast, the tutorial
    /// switch, mouse bookkeeping, rig following, the click raycast, the cooldown, the double-click
    /// view toggle, then the behaviour of the current view.
    /// </summary>
    private void Update()
    {
        
        click.AllowMove();
        // Uses the previous frame's hitColour, since the linecast below has not run yet this
        // frame.
        FinalTarget();
        
        // The press-frame check further down zeroes this count, so counting starts at 0 on the
        // frame after the press.
        if (Input.GetMouseButton(0))
        {
            MouseDownTime++;
        }
        // Mask -1 hits every layer; the result stays in hitColour for the tutorial steps,
        // ContainRoad, RepeatPoint and ChangeColour.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);

        
            // Tutorial steps: 1 waits for the player to stand on firstCube, 2 for the view to face
            // yaw 160 to 200, 3 for a double-click into the front view, 4 for leaving the front
            // view while standing on secondCube, and 5 shows the final hint. Steps 2 to 4 fall
            // back when their condition is lost.
            switch (partNum)
            {
                case 1:
                    if (hitColour.collider?.transform.name == firstCube.name)
                    {
                    print(132);

                    firstTxt.SetActive(false);
                        partNum = 2;
                    }
                // While the player is elsewhere in the free view, the cube keeps flashing and the
                // hint stays on, repeated every frame.
                if (sceneNum == "freedom" && hitColour.collider?.transform.name != firstCube.name)
                {
                    firstCubeAnim.Play("cubeFlash");
                    firstTxt.SetActive(true);
                }
                break;
                case 2:
                    // Stepping onto either white cube sends the tutorial back to step 1, but the
                    // yaw check just below runs in the same frame, so a yaw of 160 to 200 still
                    // leaves partNum at 3.
                    if (hitColour.collider?.transform.name == whiteCube1.name || hitColour.collider?.transform.name == whiteCube2.name)
                    {
                    image.SetActive(false);
                        partNum = 1;
                    }
                    // this.transform is the orbit rig; yaw 160 to 200 is the sector around the
                    // front view's yaw of 180.
                    if (this.transform.eulerAngles.y < 200 && this.transform.eulerAngles.y >= 160)
                    {

                        secondTxt.SetActive(false);
                        partNum = 3;
                    }
                    else
                    {
                    image.SetActive(true);
                        secondTxt.SetActive(true);
                    imageAnim.Play("挪动屏幕");
                    }
                   
                    break;
                case 3:
                    if (this.transform.eulerAngles.y < 200 && this.transform.eulerAngles.y >= 160)
                    {

                        thirdTxt.SetActive(true);
                    imageAnim.Play("双击");
                        // A double-click into the front view finishes this step, and the front
                        // glide keeps the yaw heading to 180, inside the checked range.
                        if (sceneNum == "front" )
                        {
                            partNum = 4;
                            thirdTxt.SetActive(false);
                        image.SetActive(false);
                        }
                    
                    }
                    else
                    {
                    thirdTxt.SetActive(false);
                        partNum = 2;
                    }

                    break;
                case 4:
                    // In the front view this step waits for the player to stand on secondCube;
                    // once there, the fifth hint replaces the fourth.
                    if (sceneNum == "front")
                    {
                        if (hitColour.collider?.transform.name != secondCube.name)
                        {
                        image.SetActive(false);
                        forthTxt.SetActive(true);
                        secondCubeAnim.Play("cubeFlash");
                    }
                    else
                        {
                        image.SetActive(true);
                        forthTxt.SetActive(false);
                        fifthTxt.SetActive(true);
                        imageAnim.Play("双击");
                    }
                    }
                    else
                    {
                        // Outside the front view the result depends on where the player stands on
                        // leaving: on secondCube the tutorial advances to 5, anywhere else it
                        // restarts at 2.
                        if (hitColour.collider?.transform.name != secondCube.name)
                        {
                            fifthTxt.SetActive(false);
                            forthTxt.SetActive(false);
                            firstTxt.SetActive(false);
                            partNum = 2;
                        }
                        else
                        {
                            partNum = 5;
                           image.SetActive(false);
                            fifthTxt.SetActive(false);
                            forthTxt.SetActive(false);
                        }
                    }

                    break;
                case 5:
                    sixthTxt.SetActive(true);
                finalTargetAnim.Play("终点");
                    break;
            }
        
       

        // Runs after the count above, so the press frame's increment is cleared.
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;

        }
        
        // Called every frame; Animation.Play does not rewind a clip that is already playing.
        anim.Play("菱形");
 // The display camera and light copy the rig after the rig moved in the previous frame's view
 // switch.
 playerCamera.position = this.transform.position;
        playerCamera.eulerAngles = this.transform.eulerAngles;
        light.transform.position = this.transform.position;
        light.eulerAngles = new Vector3(this.transform.eulerAngles.x+15f, this.transform.eulerAngles.y,0);

        if (Input.GetMouseButtonUp(0))
        {
            // Only the release frame raycasts, up to 1000 units on all layers, so hitPosition
            // names the object under the pointer at release.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
        }

        // Stops at 0 rather than going negative, because OffMeshLinkTp tests for exactly 0.
        if (time != 0)
        {
            time--;
        }
        // A double-click toggles between the free view and a side view. stime is zeroed here, and
        // Move only walks when stime is 50.
        if (click.DoubleClick() )
        {
            click.stime = 0;

            // Disabling and re-enabling the agent resets it before sending it to the centre of the
            // ground object under the player.
            if (hitColour.transform != null)
            {
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);


            }
            if (sceneNum == "freedom")
            {
                repeatPointCount = 0;
                // 256 is 1<<8, so a side view renders only layer 8 until the next double-click
                // restores -1 (every layer).
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                position = transform.position;
                angle = transform.eulerAngles;
                // If the pitch falls outside the allowed range, Status leaves sceneNum as
                // "freedom" and the toggle changes only the stored pose.
                Status();
                // A pitch that picks no side keeps the free view with every layer.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                }
            }
            else
            {
                
                // Leaving a side view restores every camera layer, re-enables all colliders under
                // AllTrigerFather and snaps back to the saved free pose.
                playerCamera.GetComponent<Camera>().cullingMask = -1;
               

                sceneNum = "freedom";
                OpenAllTrigger(AllTrigerFather);
                transform.position = position;
                transform.eulerAngles = angle;

            }

        }

        // Per-view behaviour every frame. Each side case first glides the rig to its fixed pose,
        // and only once the pose matches does it allow walking on that side.
        switch (sceneNum)
        {
            // Free view: all off-mesh links off, every area bit allowed, line colours set from the
            // ground layer, the rig orbited or snapped, and a walk to any clicked object that has
            // a complete path.
            case "freedom":
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                navLayer = allLayer;
                agent.areaMask = navLayer;
                ChangeColour();
                camerarotate();
                Move(-1);
                break;
            case "front":
                OpenTrigger(allFrontRedRoad);

                // Unity's Vector3 == compares within a small tolerance, and MoveTowards lands
                // exactly on its target, so this turns false once the glide finishes.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // eulerAngles reports a slight upward pitch as a value near 360; resetting it
                    // to 1 lets MoveTowards reach the target pitch of 0 in a short step instead of
                    // counting down from 360.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);



                }
                else
                {
                    // Runs once per entry into this view: if the player already stands on a repeat
                    // tile, it is warped to the first entry.
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }

                    // 105 allows every area except the back side's bit, so paths stay off the back
                    // side's area.
                    navLayer = allLayer - backLayer;
                    agent.areaMask = navLayer;
                    // While the player stands off all of this side's red tiles, the lines show the
                    // plain white scheme.
                    if (!ContainRoad(allFrontRedRoad))
                    {
                        ChangeWhite();
                    }
                    // Walking needs the player on a frontRedRoad tile, a click on a frontRedRay
                    // object, and, through Move(10), ground on layer 10.
                    if (ContainRoad(frontRedRoad))
                    {
                        OpenOffMeshLink(frontOffMeshlink);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay))
                        {

                            Move(10);

                        }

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
                    // A yaw in the last quarter glides toward 360 (backAngle2); any other yaw
                    // glides toward 0.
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
                    // The back side drops the front bit: 121-8 = 113.
                    navLayer = allLayer - frontLayer;
                    agent.areaMask = navLayer;
                    if (!ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backRedRoad))
                    {
                        OpenOffMeshLink(backOffMeshlink);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay))
                        {

                            Move(10);

                        }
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
                    // 121-32 = 89, which drops the right side's bit.
                    navLayer = allLayer - rightLayer;
                    agent.areaMask = navLayer;
                    if (!ContainRoad(allLeftRedRoad))
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(leftRedRoad))
                    {
                        OpenOffMeshLink(leftOffMeshlink);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftRedRay))
                        {

                            Move(10);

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
                    // 121-64 = 57, which drops the left side's bit.
                    navLayer = allLayer - leftLayer;
                    agent.areaMask = navLayer;
                    if (!ContainRoad(allRightRedRoad))
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(rightRedRoad))
                    {
                        OpenOffMeshLink(rightOffMeshlink);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay))
                        {
                            Move(10);
                        }
                    }


                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// With one finger dragging, orbits the rig around target using the Mouse X and Mouse Y axes.
    /// Otherwise, while pitch is in range, it pulls yaw toward the nearest multiple of 90 by
    /// rotateSpeed each frame.
    /// </summary>
    void camerarotate()
    {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
                float Xaxis = Input.GetAxis("Mouse X");
                float Yaxis = -Input.GetAxis("Mouse Y");

                transform.RotateAround(target.transform.position, Vector3.up, Xaxis * 2.5f);
                // eulerAngles.x always lies in 0 to 360, so this is the band 0 to 75 where pitch
                // moves freely; the -1 bound excludes nothing.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {

                    transform.RotateAround(target.transform.position, transform.right, Yaxis * 2.5f);
                }
                else
                {
                    // From 75 up to 90 only a negative Yaxis, which lowers the pitch, is applied,
                    // so a drag can only bring it back below 75.
                    if ((transform.eulerAngles.x > 75) && (Yaxis < 0) && (transform.eulerAngles.x <= 90))
                    {
                        transform.RotateAround(target.transform.position, transform.right, Yaxis * 2.5f);
                    }
                   else if ((transform.eulerAngles.x >= 300) && (Yaxis >= 0))
                    {
                        transform.RotateAround(target.transform.position, transform.right, Yaxis * 2.5f);
                    }

                }
        }
        else
        {
            // Snapping: each 45-degree sector turns toward its nearest multiple of 90, the yaws of
            // the four side poses. For example, yaw 30 turns by Vector3.down toward 0, yaw 60 by
            // Vector3.up toward 90, and yaw 330 by Vector3.up toward 360.
            if ((transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180))
            {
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







    }

    /// <summary>
    /// Maps the rig's yaw to a side view: 135 to 225 is front, 225 to 315 left, 315 through 45
    /// back, and 45 to 135 right, so yaw 200 gives front. The four ranges cover the whole circle,
    /// so any allowed pitch picks a side.
    /// </summary>
    void Status()
    {
        if ((transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180))
        {
            if ((transform.eulerAngles.y < 90+135) && (transform.eulerAngles.y >= 90+45))
            {
                sceneNum = "front";
            }
            if ((transform.eulerAngles.y < 90+135+90) && (transform.eulerAngles.y >= 90+135))
            {
                sceneNum = "left";
            }
            if (((transform.eulerAngles.y < 45) && (transform.eulerAngles.y >= 0)) || ((transform.eulerAngles.y >= 315) && (transform.eulerAngles.y < 360)))
            {
                sceneNum = "back";
            }
            if ((transform.eulerAngles.y < 90+45) && (transform.eulerAngles.y >= 45))
            {
                sceneNum = "right";
            }

        }
    }

    /// <summary>
    /// True when the ground object under the player (hitColour) is one of tf; a null or empty array
    /// gives false.
    /// </summary>
    bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform item in tf)
            {
                if (hitColour.transform == item)
                {
                    return true;

                }
            }
        }

        return false;
    }
    /// <summary>
    /// Same membership test for any hit; Update passes hitPosition, the last click, to check that
    /// the clicked object is allowed on this side.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform item in tf)
            {
                if (hit.transform == item)
                {
                    return true;

                }
            }
        }

        return false;
    }

    /// <summary>
    /// Enables the Collider on each entry, every frame while the view is active; it has no null
    /// check, so the array must be assigned and each entry must carry a Collider.
    /// </summary>
    void OpenTrigger(Transform[] tf)
    {


        foreach (var item in tf)
        {
            item.GetComponent<Collider>().enabled = true;
        }
    }

    /// <summary>
    /// Null-tolerant counterpart of OpenTrigger that disables each entry's Collider.
    /// </summary>
    void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (var item in tf)
            {
                item.GetComponent<Collider>().enabled = false;
            }
        }

    }

    /// <summary>
    /// Enables every Collider on tf and its active descendants; GetComponentsInChildren skips
    /// inactive objects by default.
    /// </summary>
    void OpenAllTrigger(Transform tf)
    {
        Collider[] colliders = tf.GetComponentsInChildren<Collider>();
        foreach (Collider each in colliders)
        {
            each.enabled = true;
        }
    }

    void CloseAllTrigger(Transform tf)
    {
        Collider[] colliders = tf.GetComponentsInChildren<Collider>();
        foreach (Collider each in colliders)
        {
            each.enabled = false;
        }
    }

    /// <summary>
    /// Activates each entry's OffMeshLink, so every entry must carry one; the free view turns them
    /// off again each frame through CloseAllOffMeshLink.
    /// </summary>
    void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (var item in offMeshLinkTF)
            {
                item.GetComponent<OffMeshLink>().activated = true;
            }
        }

    }

    
    void CloseAllOffMeshLink(Transform tf)
    {
        OffMeshLink[] offMeshLinks=tf.GetComponentsInChildren<OffMeshLink>();
        foreach(OffMeshLink each in offMeshLinks)
        {
            each.activated = false;
        }
    }

    /// <summary>
    /// Sends the agent to the clicked object when the button is released after a short press. With
    /// -1 (free view) any clicked object qualifies; with another value, the ground under the player
    /// must be on that layer index. In both cases the path must be complete and click.stime must be
    /// 50, and otherwise the press counter is cleared.
    /// </summary>
    void Move(int layerMaskNum)
    {
        // road keeps the last clicked object's position; with no click hit it keeps its earlier
        // value.
        if (hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }


        if (layerMaskNum!=-1 &&Physics.Linecast(player.transform.position - 2 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood, -1))
        {
            if (Input.GetMouseButtonUp(0))
            {
                // Compares a layer index, so Move(10) means ground on layer 10, the layer
                // ChangeColour paints with a red first line.
                if (hitRood.transform.gameObject.layer == layerMaskNum)
                {

                    if (agent.CalculatePath(road, path))
                    {
                        if (path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)

                        {
                            // A hold longer than 35 frames, or a stime other than 50, does not
                            // count as a walk click.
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
                }
            }

           
        }
        if (layerMaskNum==-1 && hitPosition.transform != null)
        {
            if (Input.GetMouseButtonUp(0))
            {

                if (agent.CalculatePath(road, path))
                {
                    if (path.status == UnityEngine.AI.NavMeshPathStatus.PathComplete)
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
            }

        }
    }

    /// <summary>
    /// While the agent is on an off-mesh link in a side view and the cooldown is 0, finishes the
    /// link as soon as the player is within 5.5 units of either end. It then waits 10 frames before
    /// another link can be finished.
    /// </summary>
    void OffMeshLinkTp()
    {
        if (agent.isOnOffMeshLink)
        {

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
    /// Warps the agent 4 units above tf[0] when the player stands on tf[1], or on tf[1] or tf[2]
    /// when the array has three or more entries; entries past index 2 are never checked.
    /// </summary>
    void RepeatPoint(Transform[] tf)
    {
        if (tf != null && tf.Length != 0)
        {
            if (tf.Length <= 2)
            {
                if (hitColour.transform == tf[1])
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
    /// Colours the three lines in the free view. If the line from mainCamera to the rig is clear or
    /// hits something not on layer 8, all three fade to alpha 0.2. Ground on layer 9 or 10 then
    /// overrides this with a fixed scheme, so the fade shows only while layerNum is neither; for
    /// example, layer 10 gives an opaque red first line and two half-white others.
    /// </summary>
    void ChangeColour()
    {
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
    /// Default scheme: first line opaque white, the other two half-transparent white.
    /// </summary>
    void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;

    }

    /// <summary>
    /// While the player stands on finalPoint, shows panel and rewrites Level.txt with level2 set to
    /// 1. Update calls this every frame, so the read and write repeat for as long as the player
    /// stays there.
    /// </summary>
    void FinalTarget()
    {

        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                // The file is Level.txt inside persistentDataPath. It must already exist, since it
                // is read before being rewritten.
                FileInfo fi = new FileInfo(Application.persistentDataPath + "/Level.txt");
                    panel.SetActive(true);

                StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");//读取配置
                string json = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

               
                // Fields missing from the JSON keep Level's defaults; only level2 is changed
                // before writing back.
                Level level = JsonUtility.FromJson<Level>(json);//把json解析给level
                level.level2 = 1;


                string jsonStr = JsonUtility.ToJson(level);//最后把它重新转成json格式
                StreamWriter sw = fi.CreateText();//写到原文件上
                sw.Write(jsonStr);
                sw.Close();
                sw.Dispose();
                //使用SteamWriter来写。CreateText  这里就会把原json文件的内容给覆盖掉。 
            }
        }
    }

    /// <summary>
    /// Shows the marker 1 unit above road, which Move has just set, and plays its clip.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");

    }
}

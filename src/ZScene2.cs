/*
 * Moves a player by NavMeshAgent through a puzzle seen from an orbiting camera rig, which is the
 * object carrying this script. Each frame the rig's pose is copied onto playerCamera and the
 * light. A double click switches between a free orbit and one of four fixed side views; Status
 * picks the side from the current yaw. In a side view only layer 8 is rendered and the rig glides
 * to a fixed pose. Only after the glide ends do teleport points, off-mesh links and taps on that
 * side's red rays take effect. Update refreshes the shared hits (hitColour under the player, ray
 * and hitPosition for the last click) before the view code reads them.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Start looks up MouseClick with transform.GetComponent, so it must sit on the same object. The
/// player needs children Line001 to Line003 with MeshRenderers, plus Animation and NavMeshAgent
/// components.
/// </summary>
public class ZScene2 : MonoBehaviour
{
    public Transform player;
    public Transform playerCamera;
    /// <summary>
    /// Parent of the road colliders. They are all switched off on entering a side view and back on
    /// when leaving it.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Parent of every OffMeshLink; the free view deactivates all of them each frame.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    NavMeshAgent agent;

    /// <summary>
    /// Current view: "freedom", "front", "back", "left" or "right". The "top" case exists, but
    /// nothing here assigns it.
    /// </summary>
    private string sceneNum;
    MouseClick click;

    /// <summary>
    /// Free-view pose, saved on entering a side view and restored on leaving it.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;
    /// <summary>
    /// Frame countdown that starts at 50 and drops by one per Update until it reaches 0.
    /// OffMeshLinkTp acts only at 0 and then resets it to 10.
    /// </summary>
    private int time = 50;
    /// <summary>
    /// Glide speeds into a side view: screenSpeed is units per second for position, screenSpeed1 is
    /// degrees per second for Euler angles.
    /// </summary>
    private float screenSpeed = 150;
    private float screenSpeed1 = 50;
    Vector3 frontAngle = new Vector3(0, 180, 0);
    Vector3 frontPosition = new Vector3(0, 10, 50);
    Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Target of yaw 360, used when yaw starts in [315,360). MoveTowards on the raw Euler vector
    /// then climbs from 350 to 360 instead of falling through 180 to 0.
    /// </summary>
    Vector3 backAngle2 = new Vector3(0, 360, 0);
    Vector3 backPosition = new Vector3(0, 10, -50);
    Vector3 leftAngle = new Vector3(0, 270, 0);
    Vector3 leftPosition = new Vector3(50, 10, 0);
    Vector3 rightAngle = new Vector3(0, 90, 0);
    Vector3 rightPosition = new Vector3(-50, 10, 0);
    Vector3 topAngle = new Vector3(90, 0, 0);
    Vector3 topPosition = new Vector3(0, 35, 0);

    /// <summary>
    /// Per side: all*RedRoad colliders open in that view; *RedRoad surfaces enable links and
    /// clicks; *RedRay objects are the accepted click targets; *RepeatPoint holds a destination at
    /// index 0 and trigger surfaces at 1 and 2.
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
    /// The side values are single bits 3 to 6. Only allLayer is read, as the agent's NavMesh area
    /// mask; 121 is 1+8+16+32+64.
    /// </summary>
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    private int allLayer = 121;
    private int navLayer;
    
    /// <summary>
    /// Frames the left button has been held, reset on press. Move treats 35 or fewer as a tap.
    /// </summary>
    private int MouseDownTime;
    

    /// <summary>
    /// Downward linecast result under the player. It decides line colours, road membership,
    /// teleport points and the finish.
    /// </summary>
    private RaycastHit hitColour;
    /// <summary>
    /// Acts as a flag: 0 until RepeatPoint has run once after a glide, and reset to 0 on every
    /// entry into a side view.
    /// </summary>
    private int repeatPointCount = 0;

    /// <summary>
    /// Five slots, but Start fills only indices 0 to 2.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];
    Color white = new Color(212 / 255f, 191 / 255f, 164 / 255f, 1f);
    Color whiteTransparent = new Color(212 / 255f, 191 / 255f, 164 / 255f, 0.5f);
    Color red = new Color(229 / 255f, 135 / 255f, 128 / 255f, 1f);
    Color redTransparent = new Color(229 / 255f, 135 / 255f, 128 / 255f, 0.5f);

    public Transform light;
    public Transform target;

    public float rotateSpeed;

    RaycastHit hitRood;
    /// <summary>
    /// Last click hit. Move takes road from its transform position, not from the hit point.
    /// </summary>
    RaycastHit hitPosition;
    Ray ray;

    NavMeshPath path;
    Vector3 road;

    Animation anim;

    Color test = new Color(229 / 255f, 112 / 255f, 128 / 255f, 1f);
    /// <summary>
    /// Layer of the last surface found under the player; it keeps its old value when nothing is
    /// below.
    /// </summary>
    private int layerNum;

    public Transform mainCamera;

    RaycastHit hitPlayer;

    public Transform finalPoint;

    public GameObject panel;

    public GameObject sanjiao;

    Animation sanjiaoAnim;

    // Start is called before the first frame update
    void Start()
    {
        // Transform.Find returns null for a missing child, so this GetComponent call would throw;
        // the three children must exist.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();

        anim = player.GetComponent<Animation>();

        layerNum = 0;
        navLayer = 1;

        sanjiaoAnim = sanjiao.GetComponent<Animation>();

        click = transform.GetComponent<MouseClick>();

        sceneNum = "freedom";
        agent = player.GetComponent<NavMeshAgent>();
        // Reused by every CalculatePath call in Move.
        path = new NavMeshPath();
    }

    // Update is called once per frame
    void Update()
    {
        // FinalTarget runs before the linecast below, so it sees the previous frame's hitColour.
        FinalTarget();
        click.AllowMove();
        anim.Play("菱形");
        // Ray from 1 to 10 units below the player's centre; the first collider hit is the surface
        // the player stands on.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour);
        // Moving or rotating the rig moves the view, because its pose is copied here. The light
        // gets 15 degrees more pitch than the rig.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);

        // GetMouseButton is also true on the press frame, which is then zeroed just below, so
        // counting starts on the next frame.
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
            // The ray is cast on the release frame, before the switch, so Move sees this click's
            // hit in the same frame.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000);
        }

        if (time != 0)
        {
            time--;
        }
        // stime is set to 0, and Move accepts taps only while it equals 50.
        if (click.DoubleClick())
        {
            click.stime = 0;

            if (hitColour.transform != null)
            {
                // The agent is switched off and back on before it gets the surface's transform
                // position as its new destination.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }

            if (sceneNum == "freedom")
            { 
                CloseAllTrigger(AllTrigerFather);
                repeatPointCount = 0;
                // 256 is 1 << 8, so the side view renders layer 8 only. ChangeColour checks the
                // same layer 8 on the line between the cameras.
                playerCamera.GetComponent<Camera>().cullingMask = 256;
                position = transform.position;
                angle = transform.eulerAngles;
                // Status may leave sceneNum at "freedom" if the pitch is outside its range.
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
                // Leaving a side view restores all layers, all colliders and the saved pose at
                // once, with no glide.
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


                // Free view, every frame: links go off, the agent is allowed on area mask 121,
                // line colours follow the floor, the rig orbits or snaps, and a tap moves with no
                // floor-layer condition.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                navLayer = allLayer;
                agent.areaMask = navLayer;
                ChangeColour();
                camerarotate();
                Move(-1);

                break;

            case "front":

               

                // This side's colliders are re-enabled every frame, since entering the view
                // switched all of them off.
                OpenTrigger(allFrontRedRoad);
                
                // Vector3 != compares approximately, and MoveTowards lands exactly on its target,
                // so the glide does end.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // Euler x above 180 means the rig is tilted upward. Setting it to 1 stops
                    // MoveTowards from sweeping x down through 180 toward 0; e.g. 350 becomes 1,
                    // then eases to 0.
                    if(transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // Example: at 150 units per second and 60 fps, position moves 2.5 units a
                    // frame, so a 60-unit gap takes 24 frames.
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    // Runs once per entry: if the player stands on a repeat surface, it is placed
                    // at this side's target.
                    if(repeatPointCount == 0)
                    {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    
                    // Off every road of this side, the lines reset to white.
                    if (!ContainRoad(allFrontRedRoad))
                    {
                        ChangeWhite();
                    }

                    // Only on this side's red roads are links activated, link jumps completed and
                    // taps on this side's rays accepted.
                    if (ContainRoad(frontRedRoad))
                    {
                        OpenOffMeshLink(frontOffMeshlink);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay))
                        {
                            // 10 is a layer number compared with the floor's gameObject.layer, not
                            // a bit mask.
                            Move(10);
                        }
                    }
                }
                break;

            case "back":
                OpenTrigger(allBackRedRoad);

                if (transform.eulerAngles != backAngle || transform.position != backPosition)
                {
                    if(transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }

                    // Example: yaw 340 climbs to 360 at 50 degrees per second, taking about 0.4 s.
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
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(backRepeatPoint);
                        repeatPointCount = 1;
                    }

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
                    if(transform.eulerAngles.x > 180)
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
                    if(transform.eulerAngles.x > 180)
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

            case "top":
                break;
        }
    }

    /// <summary>
    /// A one-finger drag orbits the rig around target: Mouse X turns yaw about world up by 2.5
    /// degrees per unit, and Mouse Y turns pitch about the rig's right axis.
    /// </summary>
    void camerarotate()
    {
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            float h = Input.GetAxis("Mouse X");
            float v = -Input.GetAxis("Mouse Y");
            transform.RotateAround(target.transform.position, Vector3.up, h * 2.5f);
            // Pitch moves freely in [0,75]. In (75,90] it may only decrease; at 300 or above it
            // may only increase. Between 90 and 300 it does not move.
            if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
            {
                transform.RotateAround(target.transform.position, transform.right, v * 2.5f);
            }
            else if (transform.eulerAngles.x > 75 && v < 0 && transform.eulerAngles.x <= 90)
            {
                transform.RotateAround(target.transform.position, transform.right, v * 2.5f);
            }
            else if (transform.eulerAngles.x >= 300 && v >= 0)
            {
                transform.RotateAround(target.transform.position, transform.right, v * 2.5f);
            }
        }
        else
        {
            // With no drag, yaw drifts by rotateSpeed per frame toward the nearest of 0/360, 90,
            // 180 and 270. Each band turns toward its own multiple of 90.
            if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)
            {
                if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
                {
                    // rotateSpeed is applied per frame, not scaled by Time.deltaTime, so the snap
                    // rate follows the frame rate.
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
    }

    /// <summary>
    /// Only acts when pitch is at most 75 or above 180. Bands: [135,225) front, [225,315) left,
    /// [0,45) or [315,360) back, [45,135) right. The bands don't overlap, so at most one assignment
    /// fires. Example: yaw 300 gives left, then a glide to yaw 270.
    /// </summary>
    private void Status()
    {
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
    /// True when the surface under the player is an element of tf; a null array gives false.
    /// </summary>
    private bool ContainRoad(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform tempTF in tf)
            {
                if (hitColour.transform == tempTF)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Same membership test as ContainRoad, but against any given hit instead of the surface under
    /// the player.
    /// </summary>
    private bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform tempTF in tf)
            {
                if (hit.transform == tempTF)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// tf is iterated directly, so it must not be null, and each element needs a Collider.
    /// </summary>
    private void OpenTrigger(Transform[] tf)
    {
        foreach (Transform tempTF in tf)
        {
            tempTF.GetComponent<Collider>().enabled = true;
        }
    }

    private void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform tempTF in tf)
            {
                tempTF.GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns tf's own collider and, by default, skips inactive
    /// children.
    /// </summary>
    private void OpenAllTrigger(Transform tf)
    {
        foreach (Collider tempTF in tf.GetComponentsInChildren<Collider>())
        {
            tempTF.enabled = true;
        }
    }

    private void CloseAllTrigger(Transform tf)
    {
        foreach (Collider tempTF in tf.GetComponentsInChildren<Collider>())
        {
            tempTF.enabled = false;
        }
    }

    private void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform tempTF in offMeshLinkTF)
            {
                tempTF.GetComponent<OffMeshLink>().activated = true;
            }
        }     
    }

    /// <summary>
    /// Deactivates links under tf, including tf itself; inactive children are skipped by default.
    /// </summary>
    private void CloseAllOffMeshLink(Transform tf)
    {
        foreach (OffMeshLink tempTF in tf.GetComponentsInChildren<OffMeshLink>())
        {
            tempTF.activated = false;
        }
    }

    /// <summary>
    /// Sends the agent to road after a short tap. Any value other than -1 also requires the floor
    /// under the player to be on layer layerMaskNum.
    /// </summary>
    private void Move(int layerMaskNum)
    {
        if (hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }

        if (layerMaskNum != -1)
        {
            // The layer check uses a fresh linecast stored in hitRood, separate from hitColour.
            if (Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood))
            {
                // Re-casts the stored ray; on the release frame this is the ray Update has just
                // built.
                if (Physics.Raycast(ray, out hitPosition, 1000))
                {
                    // GetMouseButtonUp limits this to the release frame. CalculatePath fills the
                    // shared path, and only a complete path is accepted.
                    if (Input.GetMouseButtonUp(0) && hitRood.transform.gameObject.layer == layerMaskNum && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete)
                    {
                        // Example: at 60 fps, holding 0.5 s counts 30 frames and moves the player;
                        // a longer press only clears the counter.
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
        else if (layerMaskNum == -1)
        {
            // Free view: some object must already have been hit, but the floor layer is not
            // checked.
            if (hitPosition.transform != null)
            {
                if (Physics.Raycast(ray, out hitPosition, 1000))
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
        }
    }

    /// <summary>
    /// In a side view, with the cooldown at 0, a link is completed when the player is within 5.5
    /// units of either end. The agent goes to the link's end, and time = 10 then blocks another
    /// completion for 10 frames.
    /// </summary>
    private void OffMeshLinkTp()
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

    private void RepeatPoint(Transform[] tf)
    {
        if (tf != null)
        {
            if(tf.Length > 0)
            {
                // One or two elements: only tf[1] is checked, so tf needs at least two. Three or
                // more: tf[1] and tf[2] are checked, and later elements are ignored.
                if (tf.Length <= 2)
                {
                    if (tf[1] == hitColour.transform)
                    {
                        // The player is placed 4 units above tf[0] and given tf[0] as its
                        // destination.
                        player.transform.position = tf[0].position + 4 * Vector3.up;
                        agent.SetDestination(tf[0].position);
                    }
                }
                else
                {
                    if (tf[1] == hitColour.transform || tf[2] == hitColour.transform)
                    {
                        player.transform.position = tf[0].position + 4 * Vector3.up;
                        agent.SetDestination(tf[0].position);
                    }
                }
            } 
        }
    }

    private void ChangeColour()
    {
        // If the line from mainCamera to the rig hits nothing, or hits something off layer 8, all
        // three lines drop to alpha 0.2. Layers 9 and 10 below then overwrite the whole colour,
        // alpha included.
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

        // Layer 9: opaque white, then half-transparent red and white. Layer 10: opaque red, then
        // two half-transparent whites. Other layers keep the colours already set.
        if(layerNum == 9)
        {
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }

        if(layerNum == 10)
        {
            renderer[0].material.color = red;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
        }
    }

    /// <summary>
    /// Default colours: first line opaque white, the others half-transparent white.
    /// </summary>
    private void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// On every frame the player stands on finalPoint, this shows the panel, then reads and
    /// rewrites the level file. The file must exist; otherwise StreamReader throws after the panel
    /// is already active.
    /// </summary>
    private void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
                panel.SetActive(true);
                StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string info = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                Level level = JsonUtility.FromJson<Level>(info);
                // Only level4 changes; other fields are written back as parsed.
                level.level4 = 1;
                string jsonStr = JsonUtility.ToJson(level);
                // CreateText creates the file or truncates it, so the new JSON replaces the old
                // content.
                StreamWriter sw = file.CreateText();
                sw.Write(jsonStr);
                sw.Close();
                sw.Dispose();
            }
        }
    }
    /// <summary>
    /// Appends "Level.json" directly to streamingAssetsPath.
    /// </summary>
    private string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }

    /// <summary>
    /// Called just before SetDestination in Move, so the marker appears 1 unit above the accepted
    /// destination.
    /// </summary>
    void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}

/*
 * Runs a puzzle level in which a camera rig orbits a target freely and, on a double-click, glides
 * to one of four fixed side views chosen by its yaw. Each frame, Update casts a line down from the
 * player into hitColour to find the tile underneath, and records each mouse release into
 * hitPosition. It then branches on sceneNum. Free mode recolours the player and walks it to any
 * clicked object. A side mode first glides the rig to its fixed pose, then opens off-mesh links
 * and click-to-walk only for the road group under the player, checked by identity against
 * inspector arrays and by ground layer. Standing on finalPoint shows panel and writes progress to
 * a JSON file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
/// <summary>
/// Needs a MouseClick component on the same object, and a player carrying a NavMeshAgent, an
/// Animation and child meshes named Line001 to Line003.
/// </summary>
public class ZScene12 : MonoBehaviour
{
    /// <summary>
    /// The object driven by the NavMeshAgent; the ground test, the tile checks and the marker
    /// placement all measure from its position.
    /// </summary>
    public Transform player;
    /// <summary>
    /// Copies the rig's pose each frame; its cullingMask is narrowed while a side view is active
    /// and restored to every layer in free mode.
    /// </summary>
    public Transform playerCamera;
    /// <summary>
    /// Only the direct children of this parent are toggled: colliders off when entering a side
    /// view, back on when leaving it.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Every active OffMeshLink under this parent, at any depth, is deactivated on each free-mode
    /// frame.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    public Transform rotateBase;
    public Transform rotatehandle;

    private NavMeshAgent agent;
    /// <summary>
    /// Frame countdown that gates OffMeshLinkTp. It starts at 50 and drops by one per frame until
    /// it reaches 0, so no link is completed in the first 50 frames; each completion resets it to
    /// 10.
    /// </summary>
    private int time = 50;
    /// <summary>
    /// Either "freedom" or one of "front", "back", "left" or "right"; Status picks the side and the
    /// switch in Update dispatches on it.
    /// </summary>
    private string sceneNum;
    private MouseClick click;
    /// <summary>
    /// Rig pose saved on entering a side view and restored when a later double-click returns to
    /// free mode.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;

    /// <summary>
    /// Glide speeds: screenSpeed is in units per second for position, screenSpeed1 in degrees per
    /// second for euler angles, so a 70-unit move takes 0.35 s and a 90-degree turn takes 1.2 s.
    /// </summary>
    private float screenSpeed = 200;
    private float screenSpeed1 = 75;
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 0, 70);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Used instead of backAngle when the yaw is at 315 or more, so MoveTowards climbs the last few
    /// degrees to 360 rather than sweeping down through 180 to reach 0.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 0, -70);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(70, 0, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-70, 0, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);
    /// <summary>
    /// The four stops of the rotating base, 90 degrees apart about x; toolRotation faces the same
    /// way as firstRotation, and case 1 snaps it back there before starting the next cycle.
    /// </summary>
    Quaternion firstRotation = Quaternion.Euler(0, 90, 0);
    Quaternion secondRotation = Quaternion.Euler(90, 90, 0);
    Quaternion thirdRotation = Quaternion.Euler(180, 90, 0);
    Quaternion forthRotation = Quaternion.Euler(270, 90, 0);
    Quaternion toolRotation = Quaternion.Euler(360, 90, 0);

    /// <summary>
    /// RotateBaseMove acts only while rotateAllow is 1, and clears it when a step finishes or is
    /// blocked; animPlayAllow lets the blocked-handle clip play once.
    /// </summary>
    private int rotateAllow;
    private int animPlayAllow;

    /// <summary>
    /// Arrays named OffMeshLink hold objects whose OffMeshLink components are activated while the
    /// player stands on the matching road group.
    /// </summary>
    public Transform[] frontRedOffMeshLink1;
    public Transform[] frontRedOffMeshLink2;

    public Transform[] frontBlueOffMeshLink1;

    /// <summary>
    /// The "all" road arrays get their colliders enabled on every frame of that side view, so the
    /// downward linecast and clicks can land on them.
    /// </summary>
    public Transform[] allFrontRedRood;
    public Transform[] allFrontBlueRood;

    /// <summary>
    /// Each Ray array lists the objects a click must hit to walk, and the Road array beside it
    /// lists the ground tiles the player must already stand on; Ray is compared with hitPosition,
    /// Road with hitColour.
    /// </summary>
    public Transform[] frontRedRay1;
    public Transform[] frontRedRoad1;

    public Transform[] frontRedRay2;
    public Transform[] frontRedRoad2;

    public Transform[] frontBlueRay1;
    public Transform[] frontBlueRoad1;

    public Transform[] frontBlueRay2;
    public Transform[] frontBlueRoad2;

    public Transform[] frontCloseObject;

    /// <summary>
    /// Index 0 is the warp destination; index 1, and index 2 when the array is longer than two, are
    /// the tiles that trigger the warp.
    /// </summary>
    public Transform[] frontRepeatPoint;

    public Transform[] backRedOffMeshLink1;
    public Transform[] backRedOffMeshLink2;
    public Transform[] backRedOffMeshLink3;

    public Transform[] allBackBlueRoad;
    public Transform[] allBackRedRoad;

    public Transform[] backRedRay1;
    public Transform[] backRedRoad1;

    public Transform[] backRedRay2;
    public Transform[] backRedRoad2;

    public Transform[] backRedRay3;
    public Transform[] backRedRoad3;

    public Transform[] backBlueRay1;
    public Transform[] backBlueRoad1;

    public Transform[] backCloseObject;

    public Transform[] backRepeatPoint;

    public Transform[] rightRedOffMeshLink1;

    public Transform[] rightBlueOffMeshLink1;

    public Transform[] allRightRedRood;
    public Transform[] allRightBlueRood;

    public Transform[] rightRedRay1;
    public Transform[] rightRedRoad1;

    public Transform[] rightBlueRay1;
    public Transform[] rightBlueRoad1;

    public Transform[] rightCloseObject;

    public Transform[] rightRepeatPoint;

    public Transform[] leftBlueOffMeshlink1;

    public Transform[] leftBlueOffMeshlink2;

    public Transform[] allLeftRedRood;
    public Transform[] allLeftBlueRood;

    public Transform[] leftBlueRay1;
    public Transform[] leftBlueRoad1;

    public Transform[] leftBlueRay2;
    public Transform[] leftBlueRoad2;

    public Transform[] leftBlueRay3;
    public Transform[] leftBlueRoad3;

    public Transform[] leftCloseObject;

    public Transform[] leftRepeatPoint;

    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;

    public Transform[] rotateTrigger;

    /// <summary>
    /// Set to 1 in Start, so Move(navLayer + 9) requires ground on layer 10 (red roads) and
    /// Move(navLayer + 10) ground on layer 11 (blue roads), matching the layers ChangeColour paints
    /// red and blue.
    /// </summary>
    private int navLayer;

    /// <summary>
    /// Five slots are allocated but Start fills only indices 0 to 2, the three player meshes.
    /// </summary>
    private MeshRenderer[] renderer = new MeshRenderer[5];

    private Animation handleAnim;
    private Animation rotatePointAnim;
    /// <summary>
    /// Current stop of the rotating base, cycling 1, 2, 3, 4 and back to 1.
    /// </summary>
    private int rotateState = 1;

    private RaycastHit firstHitPosition;
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    private int together = 128;
    private int allLayer = 249;

    /// <summary>
    /// Frames the left button has been held since the press; Move walks only when this is at most
    /// 35, so long drags don't send the player anywhere.
    /// </summary>
    private int MouseDownTime;

    Color white = new Color(212 / 255f, 191 / 255f, 164 / 255f, 1);
    /// <summary>
    /// Each transparent colour keeps the same RGB as its solid partner, with alpha 0.5.
    /// </summary>
    Color whiteTransparent = new Color(212 / 255f, 191 / 255f, 164 / 255f, 0.5f);
    Color red = new Color(229 / 255f, 135 / 255f, 128 / 255f, 1);
    Color redTransparent = new Color(229 / 255f, 135 / 255f, 128 / 255f, 0.5f);
    Color blue = new Color(26 / 255f, 119 / 255f, 149 / 255f, 1);
    Color blueTransparent = new Color(26 / 255f, 119 / 255f, 149 / 255f, 0.5f);

    /// <summary>
    /// Tile beneath the player, refreshed every frame in Update; ContainRoad, RepeatPoint,
    /// ChangeColour, FinalTarget and the double-click centring all read it.
    /// </summary>
    private RaycastHit hitColour;
    private RaycastHit hitHandle;
    /// <summary>
    /// Keeps RepeatPoint to one check per arrival at a side view; it is reset to 0 each time a side
    /// view is entered.
    /// </summary>
    private int repeatPointCount;

    public Transform light;
    public Transform target;
    /// <summary>
    /// Degrees per frame of the snap drift in camerarotate; it is not scaled by deltaTime, so the
    /// drift speed follows the frame rate.
    /// </summary>
    public float rotateSpeed;

    private RaycastHit hitRood;
    /// <summary>
    /// Set on each mouse release from ray, and cast again from the same ray inside Move.
    /// </summary>
    private RaycastHit hitPosition;
    private Ray ray;

    private NavMeshPath path;
    /// <summary>
    /// Walk destination and the marker position: the pivot of the clicked object, not the point on
    /// its surface that was hit.
    /// </summary>
    private Vector3 road;

    private Animation anim;


    /// <summary>
    /// Layer of the last tile found below the player; it is kept while nothing is below, so the
    /// player's colours don't flicker.
    /// </summary>
    private int layerNum;

    public Transform mainCamera;
    private RaycastHit hitPlayer;

    public Transform finalPoint;

    public GameObject panel;

    // Start is called before the first frame update
    void Start()
    {
        // The three meshes whose colours ChangeColour and ChangeWhite set.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();

        anim = player.GetComponent<Animation>();

        layerNum = 0;

        // With this value the side-view Move calls test for ground layers 10 and 11.
        navLayer = 1;
        sceneNum = "freedom";
        click = GetComponent<MouseClick>();
        agent = player.GetComponent<NavMeshAgent>();
        path = new NavMeshPath();

        // Cached here for PlaySanJiao, so sanjiao must be assigned before the scene starts.
        sanjiaoAnim = sanjiao.GetComponent<Animation>();
    }
    //------------------------------------------------------------------------------------------------------
    // Update is called once per frame
    void Update()
    {
        // Runs before the linecast below, so it reads the tile found on the previous frame.
        FinalTarget();
        click.AllowMove();
        anim.Play("菱形");

        // Casts from 1 to 10 units below the player against every layer; the hit is the tile the
        // player is standing on.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);

        // The camera and light follow the rig; the light is pitched 15 degrees further down, with
        // its roll held at zero.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);

        // GetMouseButton is already true on the press frame, so the count goes to 1 and the reset
        // below sets it back to 0; afterwards it counts only the frames held after the press.
        if (Input.GetMouseButton(0))
        {
            MouseDownTime += 1;
        }
        if (Input.GetMouseButtonDown(0))
        {
            MouseDownTime = 0;
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Both casts use the same release ray: hitPosition against all layers, hitHandle only
            // against layer 1 (mask 2).
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000,-1);
            Physics.Raycast(ray, out hitHandle, 1000, 2);
        }

        if (time != 0)
        {
            // Stops at 0; OffMeshLinkTp raises it again after each completion.
            time -= 1;
        }


        //当你双击就开始了
        if (click.DoubleClick())
        {
            // Move walks only while click.stime equals 50, so zeroing it stops further walking
            // until it is 50 again.
            click.stime = 0;
            if (hitColour.transform != null)
            {
                // Disabling and re-enabling the agent drops its current path; sending it to the
                // tile's own position then centres the player on the tile below before the view
                // changes.
                agent.enabled = false;
                agent.enabled = true;

                agent.SetDestination(hitColour.transform.position);
            }
            //如果是处于场景1就进入场景2
            if (sceneNum == "freedom")
            {
                repeatPointCount = 0;

                // Mask 256 is layer 8 alone, which is all the camera renders while a side view is
                // active.
                playerCamera.GetComponent<Camera>().cullingMask = 256;

                position = transform.position;
                angle = transform.eulerAngles;

                // The orbit-mode triggers are switched off before Status chooses a side. If the
                // pitch lies between 75 and 180, Status picks nothing and the mode stays
                // "freedom".
                CloseAllTrigger(AllTrigerFather);

                Status();
                // A pitch that picks no side keeps the free view: every layer, and the triggers on.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    OpenAllTrigger(AllTrigerFather);
                }
                
            }
            else //否则就回到原处
            {
                // Leaving a side view: every layer is rendered again, the triggers come back and
                // the saved orbit pose is restored at once, with no glide.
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

                // Links are cleared every free-mode frame, so a link opened in a side view never
                // carries over.
                CloseAllOffMeshLink(AllOffMeshLinkFather);

                ChangeColour();
                camerarotate();
                // -1 selects the free-mode branch of Move, which has no ground-layer check.
                Move(-1);

                break;
            case "front":

                OpenTrigger(allFrontRedRood);
                OpenTrigger(allFrontBlueRood);

                // While gliding, every click and road test is skipped; input resumes only once the
                // pose matches the target exactly, which MoveTowards reaches.
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                {
                    // Above 180 means a negative pitch (looking up); setting it to 1 stops
                    // MoveTowards from turning the long way down. For example, from 350 the trip
                    // to 0 would take about 4.7 s at 75 degrees per second.
                    if (transform.eulerAngles.x > 180)
                    {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else
                {
                    if (repeatPointCount == 0)
                    {
                        // Checked once on arrival: if the player stands on a trigger tile, the
                        // agent is warped to the point at index 0.
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }


                    // Standing on none of this view's roads gives the neutral white colouring.
                    if (!ContainRoad(allFrontRedRood) && !ContainRoad(allFrontBlueRood))
                    {
                        ChangeWhite();
                    }
                    // For each road group under the player: its links are activated, any link
                    // crossing in progress is finished, and a click on the matching Ray object
                    // walks, with red groups needing layer 10 ground and blue groups layer 11.
                    if (ContainRoad(frontRedRoad1))
                    {
                        OpenOffMeshLink(frontRedOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay1))
                        {
                            Move(navLayer+9);
                        }
                    }
                    if (ContainRoad(frontRedRoad2))
                    {
                        OpenOffMeshLink(frontRedOffMeshLink2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontRedRay2))
                        {
                            Move(navLayer + 9);
                        }
                    }
                    if (ContainRoad(frontBlueRoad1))
                    {
                        OpenOffMeshLink(frontBlueOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontBlueRay1))
                        {
                            Move(navLayer + 10);
                        }
                    }
                    if (ContainRoad(frontBlueRoad2))
                    {
                        // This group has no link array of its own; OffMeshLinkTp still completes
                        // any link the agent is already on.
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, frontBlueRay2))
                        {
                            Move(navLayer + 10);
                        }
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
                    // Yaws from 315 to 360 head for backAngle2 (360) so the turn stays short; a
                    // yaw of 340 turns 20 degrees up instead of 340 down.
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


                    if (!ContainRoad(allBackBlueRoad) && !ContainRoad(allBackRedRoad))
                    {
                        ChangeWhite();
                    }
                    if (ContainRoad(backBlueRoad1))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backBlueRay1))
                        {
                            Move(navLayer + 10);
                        }
                    }
                    if (ContainRoad(backRedRoad1))
                    {
                        OpenOffMeshLink(backRedOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay1))
                        {
                            Move(navLayer + 9);
                        }
                    }
                    if (ContainRoad(backRedRoad2))
                    {
                        OpenOffMeshLink(backRedOffMeshLink2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay2))
                        {
                            Move(navLayer + 9);
                        }
                    }
                    if (ContainRoad(backRedRoad3))
                    {
                        OpenOffMeshLink(backRedOffMeshLink3);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, backRedRay3))
                        {
                            Move(navLayer + 9);
                        }
                    }

                }
                break;
            case "left":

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
                    if (!ContainRoad(allLeftBlueRood) && !ContainRoad(allLeftRedRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if (ContainRoad(leftBlueRoad1))
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay1))
                        {
                            Move(navLayer + 10);
                        }
                    }
                    if (ContainRoad(leftBlueRoad2))
                    {
                        OpenOffMeshLink(leftBlueOffMeshlink2);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay2))
                        {
                            Move(navLayer + 10);
                        }
                    }
                    if (ContainRoad(leftBlueRoad3))
                    {
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, leftBlueRay3))
                        {
                            Move(navLayer + 10);
                        }
                    }

                }
                break;
            case "right":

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
                    if (!ContainRoad(allRightBlueRood) && !ContainRoad(allRightRedRood))
                    {
                        ChangeWhite();
                    }
                    if (repeatPointCount == 0)
                    {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if (ContainRoad(rightRedRoad1))
                    {
                        OpenOffMeshLink(rightRedOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightRedRay1))
                        {
                            Move(navLayer + 9);
                        }

                    }
                    if (ContainRoad(rightBlueRoad1))
                    {
                        OpenOffMeshLink(rightBlueOffMeshLink1);
                        OffMeshLinkTp();
                        if (ContainColour(hitPosition, rightBlueRay1))
                        {
                            Move(navLayer + 10);
                        }
                    }
                    
                }
                break;

            default:
                break;
        }
    }
    //------------------------------------------------------------------------------------------------------
    private void camerarotate()
    {
        // Only a single-finger drag rotates the rig; yaw turns freely around the target, while
        // pitch is limited.
        if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved)
        {
            float x = Input.GetAxis("Mouse X");
            float y = -Input.GetAxis("Mouse Y");
            transform.RotateAround(target.transform.position, Vector3.up, x * 2.5f);
            // Pitch moves freely between 0 and 75; eulerAngles.x is never negative, so the -1
            // bound acts as 0.
            if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
            {
                transform.RotateAround(target.transform.position, transform.right, y * 2.5f);
            }
            else if (transform.eulerAngles.x > 75 && y < 0 && transform.eulerAngles.x <= 90)
            {
                transform.RotateAround(target.transform.position, transform.right, y * 2.5f);
            }
            else if (transform.eulerAngles.x >= 300 && y >= 0)
            {
                transform.RotateAround(target.transform.position, transform.right, y * 2.5f);
            }
        }

        else if (transform.eulerAngles.x > 75 && transform.eulerAngles.x <= 180)
        {

        }
        else
        {
            // When not dragging, the rig drifts by rotateSpeed each frame toward the nearest yaw
            // of 0, 90, 180 or 270. Each 45-degree sector turns toward its own multiple of 90.
            if (transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            {
                // A rotation about Vector3.down lowers the yaw and one about Vector3.up raises it.
                // At yaw 30 the drift heads down toward 0; at 100 it heads down toward 90.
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
    //------------------------------------------------------------------------------------------------------
    //判断场景方法
    private void Status()
    {
        // Sides are chosen only when the pitch is at most 75 or is an upward pitch above 180;
        // otherwise sceneNum stays "freedom". A yaw of 200 gives "front", 260 "left", 10 or 330
        // "back", and 100 "right".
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
    //------------------------------------------------------------------------------------------------------
    //判断是否有所想要的transform
    private bool ContainRoad(Transform[] tf)
    {
        // Compares the tile under the player with each entry by reference; a null array gives
        // false.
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
    //------------------------------------------------------------------------------------------------------
    private bool ContainColour(RaycastHit hit, Transform[] tf)
    {
        // Like ContainRoad, but tests the transform of a given hit, which Update passes as
        // hitPosition, the last click.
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
    //------------------------------------------------------------------------------------------------------



    //------------------------------------------------------------------------------------------------------
    //打开单独的一个有collider的物体
    private void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                // Every entry must carry a Collider, since GetComponent's result is used directly.
                i.GetComponent<Collider>().enabled = true;
            }
        }
    }
    //------------------------------------------------------------------------------------------------------
    //关闭单独的一个有collider的物体
    private void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform i in tf)
            {
                i.GetComponent<Collider>().enabled = false;
            }
        }
    }
    //------------------------------------------------------------------------------------------------------
    //打开父物体下所有有Collider物体
    private void OpenAllTrigger(Transform tf)
    {
        int num;
        // Only direct children are visited; children without a Collider are skipped.
        for (num = 0; num < tf.childCount; num++)
        {
            if (tf.GetChild(num).GetComponent<Collider>() != null)
            {
                tf.GetChild(num).GetComponent<Collider>().enabled = true;
            }
        }
    }
    //------------------------------------------------------------------------------------------------------
    //关闭父物体下所有有Collider物体
    private void CloseAllTrigger(Transform tf)
    {
        int num;
        for (num = 0; num < tf.childCount; num++)
        {
            if (tf.GetChild(num).GetComponent<Collider>() != null)
            {
                tf.GetChild(num).GetComponent<Collider>().enabled = false;
            }
        }
    }
    //------------------------------------------------------------------------------------------------------
    //打开单独OffMeshLink
    private void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform i in offMeshLinkTF)
            {
                // Every entry must carry an OffMeshLink; activating it lets the agent plan paths
                // across the link.
                i.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }
    //------------------------------------------------------------------------------------------------------
    //关闭单独OffMeshLink
    private void CloseOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform i in offMeshLinkTF)
            {
                i.GetComponent<OffMeshLink>().activated = false;
            }
        }
    }
    //------------------------------------------------------------------------------------------------------
    //关闭父物体下所有的OffMeshLink
    private void CloseAllOffMeshLink(Transform tf)
    {
        // GetComponentsInChildren includes the parent's own link and skips inactive GameObjects.
        foreach (OffMeshLink iTF in tf.GetComponentsInChildren<OffMeshLink>())
        {
            iTF.activated = false;
        }
    }
    //------------------------------------------------------------------------------------------------------
    //用于在场景2里的路可以移动的方法
    private void Move(int layerMaskNum)
    {
        // Both branches take the clicked object's pivot; if the last click hit nothing, road keeps
        // its previous value.
        if (layerMaskNum == -1 && hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }
        if (layerMaskNum != -1 && hitPosition.transform != null)
        {
            road = hitPosition.transform.position;
        }

        // Side-view walk: ground 2 to 10 units below the player must be on layer layerMaskNum, the
        // button must be released this frame, and the path must be complete. The && chain stops at
        // the first false test, and the repeated raycast only runs after the ground test passes.
        if ((layerMaskNum != -1) && Physics.Linecast(player.transform.position - 2 * Vector3.up,
                player.transform.position - 10 * Vector3.up,
                out hitRood, -1)
                && Physics.Raycast(ray, out hitPosition, 1000, -1)
                && Input.GetMouseButtonUp(0) &&
                hitRood.transform.gameObject.layer == layerMaskNum
                && agent.CalculatePath(road, path)
                && path.status == NavMeshPathStatus.PathComplete)
        {
            // A short click (35 frames or fewer held) with click.stime at 50 walks and shows the
            // marker; a longer hold only resets the counter.
            if (MouseDownTime <= 35 && click.stime == 50)
            {
                PlaySanJiao();
                agent.SetDestination(road);
            }
            else { MouseDownTime = 0; }
        }
        // Free-mode walk: the same test without the ground-layer check, so any reachable clicked
        // object is a destination.
        if (layerMaskNum == -1 && hitPosition.transform != null && Physics.Raycast(ray, out hitPosition, 1000, -1)
                && Input.GetMouseButtonUp(0)
                && agent.CalculatePath(road, path) && path.status == NavMeshPathStatus.PathComplete
               )
        {
            if (MouseDownTime <= 35 && click.stime == 50)
            {
                PlaySanJiao();
                agent.SetDestination(road);
            }
            else { MouseDownTime = 0; }
        }
    }
    //------------------------------------------------------------------------------------------------------



    //------------------------------------------------------------------------------------------------------
    //OffMeshLink传送门
    private void OffMeshLinkTp()
    {

        // When the agent reaches a link start it is already within 5.5 units of it, so the
        // crossing completes at once, as a jump to the far end, instead of being walked.
        if (agent.isOnOffMeshLink == true)
        {
            if (sceneNum != "freedom" && time == 0)
            {
                if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5f)
                {
                    agent.CompleteOffMeshLink();
                    // The 10-frame cooldown keeps the agent from bouncing straight back across the
                    // same or a linked crossing.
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
    //------------------------------------------------------------------------------------------------------
    //重复出现表现传送
    private void RepeatPoint(Transform[] tf)
    {
        if (tf != null)
        {
            // A two-element array tests only index 1; a longer one tests indices 1 and 2, and any
            // later entries are ignored.
            if (tf.Length == 0) return;
            if (tf.Length <= 2)
            {
                if (tf[1] == hitColour.transform)
                {
                    // Warp moves the agent directly, 4 units above point 0, with no path; it can
                    // cross gaps that no path joins.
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
    //------------------------------------------------------------------------------------------------------
    //用于人物颜色的变化，需要动画
    private void ChangeColour()
    {
        // Alpha drops to 0.2 if the camera-to-rig line hits nothing or hits a non-layer-8 object;
        // the layer branches below overwrite that for layers 9 to 11, so the dimming persists only
        // on other layers. The layer read is safe only because || skips it when nothing is hit.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer, -1) ||
            hitPlayer.transform.gameObject.layer != 8)
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);

        }

        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }

        // Layer 9 shows solid white with faded red and blue; layer 10 shows solid red; layer 11
        // shows solid blue.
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
    //------------------------------------------------------------------------------------------------------
    //用于外墙的变化为白色
    private void ChangeWhite()
    {
        // Neutral colouring used in side views when the player is on none of that view's roads.
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }
    //------------------------------------------------------------------------------------------------------
    //旋转底盘用于转动的方法
    private void RotateBaseMove()
    {
        // Steps the base through its four stops; each step lerps 4×deltaTime of the remaining
        // angle per frame (about 6.7% at 60 fps) until Unity's approximate quaternion equality
        // holds, then advances rotateState.
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:

                    // The step is blocked while the player stands on a disRotate tile or a
                    // rotateTrigger tile; the handle clip plays instead, once, and both flags are
                    // cleared.
                    if (!ContainRoad(disRotate1) && !ContainRoad(rotateTrigger))
                    {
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
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;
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
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;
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
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;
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
                    else if (animPlayAllow == 1)
                    {
                        handleAnim.Play("旋转把手");
                        rotateAllow = 0;
                        animPlayAllow = 0;
                    }
                    break;

                default:
                    break;
            }

        }
    }
    //------------------------------------------------------------------------------------------------------
    private void FinalTarget()
    {
        // Runs every frame while the player stands on the goal tile, so the file is read and
        // written again on each of those frames. The file is Level.txt inside persistentDataPath.
        // A missing file throws here, and an empty one makes FromJson return null, which throws
        // on level15.
        if (hitColour.transform != null && hitColour.transform == finalPoint)
        {
            // The same path is opened for reading and then truncated and rewritten through
            // CreateText.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
            // The panel is shown before the file is touched, so it appears even if reading fails.
            panel.SetActive(true);
            StreamReader sr = new StreamReader(Application.persistentDataPath + "/Level.txt"); //读的路径是绝对路径
            string json = sr.ReadToEnd();
            sr.Close();
            sr.Dispose();
            Level level = JsonUtility.FromJson<Level>(json);
            // Only level15 changes; every other field is written back as it was read.
            level.level15 = 1;
            StreamWriter sw = file.CreateText();        //创建一个StreamWriter
            sw.Write(JsonUtility.ToJson(level));         //写语句
            sw.Close();
            sw.Dispose();
        }
    }
    //------------------------------------------------------------------------------------------------------
    private string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }
    //------------------------------------------------------------------------------------------------------
    public GameObject sanjiao;
    Animation sanjiaoAnim;
    void PlaySanJiao()
    {
        // The marker is moved to the walk destination, one unit up, and its clip is restarted on
        // every walk.
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
    //------------------------------------------------------------------------------------------------------
}

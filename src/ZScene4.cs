/*
 * Runs one puzzle level. This component's transform is the view: it orbits a target and can snap
 * to one of four side views, while a NavMeshAgent player walks where the user clicks. Each frame
 * Update stores the ground under the player in hitColour, and on mouse release it stores the
 * clicked object in hitPosition; most helpers read these two hits. A double click switches between
 * the free orbit and the side that Status picks from the yaw, saving the free pose and restoring
 * it later. In a side view, standing on listed road objects allows click moves, turns on that
 * side's off-mesh links and colliders, and reaching finalPoint sets level5 in a JSON save.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Advertisements;
using System.IO;

public class ZScene4 : MonoBehaviour {
    /// <summary>
    /// Frame countdown used as a cooldown for OffMeshLinkTp. Update lowers it by one per frame
    /// until it reaches zero, links are only completed at zero, and each completion sets it back to
    /// 10.
    /// </summary>
    private int time = 50;
    #region
    public Transform player;
    public Transform playerCamera;
    /// <summary>
    /// Root whose child colliders are all switched back on when leaving a side view.
    /// </summary>
    public Transform AllTrigerFather;
    /// <summary>
    /// Root whose child off-mesh links are all deactivated on every frame in the free view.
    /// </summary>
    public Transform AllOffMeshLinkFather;
    NavMeshAgent agent;
    /// <summary>
    /// View state: "freedom", or "front", "back", "left" or "right" as chosen by Status.
    /// </summary>
    string sceneNum;
    MouseClick click;

    /// <summary>
    /// Free-view pose, saved when entering a side view and restored when leaving it.
    /// </summary>
    Vector3 position;
    Vector3 angle;

    /// <summary>
    /// Standing on any allFrontRedRoad object keeps the line colours. frontRedRoad and
    /// frontRedRoad1 are two road groups, each with its own click targets and off-mesh links.
    /// </summary>
    public Transform[] allFrontRedRoad;
    public Transform[] frontOffMeshlink;
    public Transform[] frontOffMeshlink1;

    public Transform[] frontRedRay;
    public Transform[] frontRedRoad;
    public Transform[] fronRedRay1;
    public Transform[] frontRedRoad1;
    public Transform[] frontCloseObject;
    /// <summary>
    /// RepeatPoint layout: entry 0 is the return point, and entries 1 and 2 are the grounds that
    /// send the player back to it.
    /// </summary>
    public Transform[] frontRepeatPoint;

    public Transform[] allBackRedRoad;
    public Transform[] backOffMeshlink;
    public Transform[] backRedRay;
    public Transform[] backRedRoad;
    /// <summary>
    /// Colliders disabled by CloseTrigger while the player stands on this side's road; they come
    /// back only on return to the free view.
    /// </summary>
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
    /// NavMesh area mask handed to the agent; the free view sets it to allLayer.
    /// </summary>
    int navLayer;

    /// <summary>
    /// Frames the left button has been held in the current press; Move accepts 35 or fewer as a
    /// tap.
    /// </summary>
    int MouseDownTime;
    /// <summary>
    /// Latest result of the downward linecast under the player, refreshed every frame; when nothing
    /// is hit, transform is null.
    /// </summary>
    RaycastHit hitColour;

    /// <summary>
    /// 0 until RepeatPoint has run for the current side view; each double click from the free view
    /// resets it.
    /// </summary>
    int repeatPointCount;

    public Transform light;
    public Transform target;
    /// <summary>
    /// Degrees per frame that the undragged free view turns its yaw toward the nearest multiple of
    /// 90.
    /// </summary>
    public float rotateSpeed;


    RaycastHit hitRood;
    /// <summary>
    /// Object under the pointer at the last mouse release, cast from Camera.main.
    /// </summary>
    RaycastHit hitPosition;
    /// <summary>
    /// Ray of the last release; Move casts it again on the release frame.
    /// </summary>
    Ray ray;

    NavMeshPath path;

    /// <summary>
    /// Position of the clicked object; PlaySanJiao places the marker here.
    /// </summary>
    Vector3 road;

    Animation anim;
    /// <summary>
    /// Layer of the last ground seen under the player; it keeps its value when the linecast misses.
    /// </summary>
    int layerNum;
    public Transform mainCamera;
    RaycastHit hitPlayer;
    public Transform finalPoint;
    public GameObject panel;
    #endregion

    #region vector3
    /// <summary>
    /// Side-view approach speeds: 200 units per second for position and 100 degrees per second for
    /// angles. If only the yaw differs, going from 150 to front's 180 takes 0.3 s.
    /// </summary>
    float screenSpeed = 200;
    float screenSpeed1 = 100;

    /// <summary>
    /// Each side pose sits 80 units out and 28 up, with a yaw that faces the origin.
    /// </summary>
    Vector3 frontAngle = new Vector3(0, 180, 0);
    Vector3 frontPosition = new Vector3(0, 28, 80);

    Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same pose as backAngle, but with yaw written as 360. It is the goal when starting from a yaw
    /// in [315, 360), so MoveTowards steps up to 360 instead of down through 180.
    /// </summary>
    Vector3 backAngle2 = new Vector3(0, 360, 0);
    Vector3 backPosition = new Vector3(0, 28, -80);

    Vector3 leftAngle = new Vector3(0, 270, 0);
    Vector3 leftPosition = new Vector3(80, 28, 0);

    Vector3 rightAngle = new Vector3(0, 90, 0);
    Vector3 rightPosition = new Vector3(-80, 28, 0);

    Vector3 topAngle = new Vector3(90, 0, 0);
    Vector3 topPosition = new Vector3(0, 50, 0);
    #endregion

    /// <summary>
    /// Single NavMesh area bits 3 to 6; allLayer adds bit 0 and equals 121 (1 + 8 + 16 + 32 + 64).
    /// </summary>
    int frontLayer = 1 << 3;
    int backLayer = 1 << 4;
    int rightLayer = 1 << 5;
    int leftLayer = 1 << 6;
    int allLayer = (1 << 0 | 1 << 3 | 1 << 4 | 1 << 5 | 1 << 6);

    /// <summary>
    /// Start fills only slots 0 to 2, from the player's Line001 to Line003 children.
    /// </summary>
    MeshRenderer[] renderer = new MeshRenderer[5];

    /// <summary>
    /// Line colours given as RGB bytes over 255; the transparent variants use alpha 0.5.
    /// </summary>
    Color white = new Color(212 / 255f, 191 / 255f, 164 / 255f);
    Color whiteTransparent = new Color(212 / 255f, 191 / 255f, 164 / 255f, 0.5f);
    Color red = new Color(229 / 255f, 135 / 255f, 128 / 255f);
    Color redTransparent = new Color(229 / 255f, 135 / 255f, 128 / 255f, 0.5f);
    Color test = new Color(229 / 255f, 112 / 255f, 128 / 255f);

    /// <summary>
    /// Caches components. The player needs Line001 to Line003 children with MeshRenderers, plus an
    /// Animation and a NavMeshAgent, and sanjiao needs an Animation, or these lookups throw.
    /// </summary>
    private void Start() {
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

    public GameObject sanjiao;
    Animation sanjiaoAnim;
    private void Update() {
        // Runs before the linecast below, so it tests the previous frame's hitColour.
        FinalTarget();
        click.AllowMove();
        anim.Play("菱形");
        // Ground under the player: a line from 1 to 10 units below its position, tested against
        // all layers (-1).
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour, -1);
        print(hitColour.transform?.name);
        // The player camera and the light follow this orbiting transform; the light is pitched 15
        // degrees further down and has no roll.
        playerCamera.transform.position = transform.position;
        playerCamera.transform.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        light.transform.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0);

        #region remix
        // GetMouseButton is also true on the press frame, so the block below resets the count to 0
        // on that frame and counting starts on the next one.
        if (Input.GetMouseButton(0)) {
            MouseDownTime++;
        }

        if (Input.GetMouseButtonDown(0)) {
            MouseDownTime = 0;
        }

        if (Input.GetMouseButtonUp(0)) {
            // This runs before the switch, so on the release frame Move sees this frame's ray and
            // hit.
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            Physics.Raycast(ray, out hitPosition, 1000, -1);
        }
        if(time != 0) {
            time--;
        }

        if (click.DoubleClick()) {
            click.stime = 0;
            if (hitColour.transform != null) {
                // Turning the agent off and on drops its current path before sending it to the
                // centre of the ground object under the player.
                agent.enabled = false;
                agent.enabled = true;
                agent.SetDestination(hitColour.transform.position);
            }
            if (sceneNum == "freedom") {
                repeatPointCount = 0;
                // While a side view is shown, only layer 8 (mask 256) is rendered.
                playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                position = transform.position;
                angle = transform.eulerAngles;

                Status();
                // A pitch that picks no side keeps the free view with every layer.
                if (sceneNum == "freedom") {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                }

            }
            else {
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                // Brings back colliders that CloseTrigger switched off in the side view.
                OpenAllTrigger(AllTrigerFather);
                transform.position = position;
                transform.eulerAngles = angle;
            }
        }
        #endregion
        // Side views first glide to their fixed pose, and act only once position and angles both
        // match it.
        switch (sceneNum) {
            case "freedom":
                // In the free view no off-mesh link is active, the agent may use every area in
                // allLayer, and Move(-1) skips the ground-layer test.
                CloseAllOffMeshLink(AllOffMeshLinkFather);
                navLayer = allLayer;
                agent.areaMask = navLayer;
                ChangeColour();
                camerarotate();
                Move(-1);



                break;
            case "front":
                if (transform.eulerAngles != frontAngle || transform.position != frontPosition) {
                    // A pitch above 180 is an upward look stored as 360 minus the angle. Setting
                    // it to 1 means MoveTowards steps from 1 to 0 rather than from about 350 down
                    // to 0.
                    if (transform.eulerAngles.x > 180) {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                }
                else {
                    // Runs once per arrival at the pose.
                    if (repeatPointCount == 0) {
                        RepeatPoint(frontRepeatPoint);
                        repeatPointCount = 1;
                    }
                    // When the player is off every road of this side, the lines go back to the
                    // plain colours.
                    if (!ContainRoad(allFrontRedRoad)) {
                        ChangeWhite();
                    }
                    // On this road, a release on one of its ray objects moves the player if the
                    // ground below is on layer 10, and the road's off-mesh links are activated.
                    if (ContainRoad(frontRedRoad)) {
                        if (ContainColour(hitPosition, frontRedRay)) {
                            Move(10);
                        }
                        OpenOffMeshLink(frontOffMeshlink);
                        OffMeshLinkTp();

                    }
                    // Second front road group, with its own click targets and links.
                    if (ContainRoad(frontRedRoad1)) {
                        if (ContainColour(hitPosition, fronRedRay1)) {
                            Move(10);
                        }
                        OpenOffMeshLink(frontOffMeshlink1);
                        OffMeshLinkTp();

                    }
                }
                break;
            case "back":
                if (transform.eulerAngles != backAngle || transform.position != backPosition) {
                    if (transform.eulerAngles.x > 180) {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    // A yaw in [315, 360) heads for 360 instead of 0, which is the short way
                    // round.
                    if (transform.eulerAngles.y >= 315f && transform.eulerAngles.y < 360) {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle2, screenSpeed1 * Time.deltaTime);
                    }
                    else {
                        transform.position = Vector3.MoveTowards(transform.position, backPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, backAngle, screenSpeed1 * Time.deltaTime);
                    }

                }
                else {
                    if (repeatPointCount == 0) {
                        RepeatPoint(backRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if (!ContainRoad(allBackRedRoad)) {
                        ChangeWhite();
                    }
                    if (ContainRoad(backRedRoad)) {
                        if (ContainColour(hitPosition, backRedRay)) {
                            Move(10);
                        }
                        // The order matters little within the frame: colliders close, links open,
                        // then any link the agent is on may be completed.
                        CloseTrigger(backCloseObject);
                        OpenOffMeshLink(backOffMeshlink);
                        OffMeshLinkTp();

                    }
                }
                break;
            case "left":
                if (transform.eulerAngles != leftAngle || transform.position != leftPosition) {
                    if (transform.eulerAngles.x > 180) {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, leftPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, leftAngle, screenSpeed1 * Time.deltaTime);
                }
                else {
                    if (repeatPointCount == 0) {
                        RepeatPoint(leftRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if (!ContainRoad(allLeftRedRoad)) {
                        ChangeWhite();
                    }
                    if (ContainRoad(leftRedRoad)) {
                        if (ContainColour(hitPosition, leftRedRay)) {
                            Move(10);
                        }
                        CloseTrigger(leftCloseObject);
                        OpenOffMeshLink(leftOffMeshlink);
                        OffMeshLinkTp();

                    }
                    else {
                        // The left side also whitens the lines whenever the player is off
                        // leftRedRoad, even while on another allLeftRedRoad object.
                        ChangeWhite();
                    }
                }
                break;
            case "right":
                if (transform.eulerAngles != rightAngle || transform.position != rightPosition) {
                    if (transform.eulerAngles.x > 180) {
                        transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                    }
                    transform.position = Vector3.MoveTowards(transform.position, rightPosition, screenSpeed * Time.deltaTime);
                    transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, rightAngle, screenSpeed1 * Time.deltaTime);
                }
                else {
                    if (repeatPointCount == 0) {
                        RepeatPoint(rightRepeatPoint);
                        repeatPointCount = 1;
                    }
                    if (!ContainRoad(allRightRedRoad)) {
                        ChangeWhite();
                    }
                    if (ContainRoad(rightRedRoad)) {
                        if (ContainColour(hitPosition, rightRedRay)) {
                            Move(10);
                        }
                        CloseTrigger(rightCloseObject);
                        OpenOffMeshLink(rightOffMeshlink);
                        OffMeshLinkTp();

                    }
                }
                break;
            case "top":
                break;
        }
    }
    #region 视角旋转，Get、Close、open
    /// <summary>
    /// A one-finger drag orbits this transform around target: yaw follows Mouse X and pitch follows
    /// Mouse Y, each at 2.5 degrees per unit. With no drag, and pitch at most 75 or above 180, the
    /// yaw eases toward the nearest of 0, 90, 180 and 270.
    /// </summary>
    void camerarotate() {
        if(Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Moved) {
            float rotateX = Input.GetAxis("Mouse X");
            float rotateY = -Input.GetAxis("Mouse Y");
            transform.RotateAround(target.transform.position, Vector3.up, rotateX * 2.5f);
            // eulerAngles.x reads 0 to 360, so this test means pitch 0 to 75. From 75 to 90, only
            // a negative rotateY (which lowers the pitch) is applied; from 300 up, only a
            // non-negative rotateY (which raises the pitch back toward 0) is applied.
            if(transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1) {
                transform.RotateAround(target.transform.position, transform.right, rotateY * 2.5f);
            }
            else {
                if(transform.eulerAngles.x > 75 && rotateY < 0 && transform.eulerAngles.x <= 90) {
                    transform.RotateAround(target.transform.position, transform.right, rotateY * 2.5f);
                }
                else {
                    if(transform.eulerAngles.x >= 300 && rotateY >= 0) {
                        transform.RotateAround(target.transform.position, transform.right, rotateY * 2.5f);
                    }
                }
            }
        }else if(transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180) {
            if(transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0) {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
            if(transform.eulerAngles.y >= 315f && transform.eulerAngles.y < 360) {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }

            if(transform.eulerAngles.y >= 45f && transform.eulerAngles.y < 90) {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if(transform.eulerAngles.y >= 90f && transform.eulerAngles.y < 135) {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }

            if(transform.eulerAngles.y >= 135f && transform.eulerAngles.y < 180) {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if(transform.eulerAngles.y >= 180f && transform.eulerAngles.y < 225) {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }

            if(transform.eulerAngles.y >= 225f && transform.eulerAngles.y < 270) {
                transform.RotateAround(target.transform.position, Vector3.up, rotateSpeed);
            }
            if(transform.eulerAngles.y >= 270f && transform.eulerAngles.y < 315) {
                transform.RotateAround(target.transform.position, Vector3.down, rotateSpeed);
            }
        }
    }
    #endregion
    /// <summary>
    /// Picks a side only when pitch is at most 75 or above 180: [135, 225) is front, [225, 315) is
    /// left, [315, 360) and [0, 45) are back, and [45, 135) is right. For example, yaw 200 gives
    /// "front"; a pitch from 76 to 180 leaves sceneNum unchanged.
    /// </summary>
    void Status() {
        if(transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180) {
            if(transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135) {
                sceneNum = "front";
            }
            if(transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225) {
                sceneNum = "left";
            }
            if(transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0 || transform.eulerAngles.y >= 315f && transform.eulerAngles.y < 360) {
                sceneNum = "back";
            }
            if(transform.eulerAngles.y < 135 && transform.eulerAngles.y >= 45) {
                sceneNum = "right";
            }
        }
    }

    /// <summary>
    /// True when the ground under the player is one of obj; a null array gives false.
    /// </summary>
    bool ContainRoad(Transform[] obj) {
        if(obj != null) {
            for(int i = 0; i < obj.Length; i++) {
                if(hitColour.transform == obj[i]) {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Same test for any given hit; used with hitPosition to check whether the last click landed on
    /// one of obj.
    /// </summary>
    bool ContainColour(RaycastHit hit, Transform[] obj) {
        if(obj != null) {
            for(int i = 0; i < obj.Length; i++) {
                if(hit.transform == obj[i]) {
                    return true;
                }
            }
        }
        return false;
    }
    #region Close、open
    /// <summary>
    /// Every entry needs a Collider.
    /// </summary>
    void OpenTrigger(Transform[] obj) {
        for(int i = 0; i < obj.Length; i++) {
            obj[i].GetComponent<Collider>().enabled = true;
        }
    }
    /// <summary>
    /// Ignores a null array; every entry needs a Collider.
    /// </summary>
    void CloseTrigger(Transform[] obj) {
        if(obj != null) {
            for(int i = 0; i < obj.Length; i++) {
                obj[i].GetComponent<Collider>().enabled = false;
            }
        }
    }
    /// <summary>
    /// GetComponentsInChildren includes obj itself, but by default skips inactive children.
    /// </summary>
    void OpenAllTrigger(Transform obj) {
        Collider[] collider = obj.GetComponentsInChildren<Collider>();
        foreach(Collider colliders in collider) {
            colliders.enabled = true;
        }
    }
    void CloseAllTrigger(Transform obj) {
        Collider[] collider = obj.GetComponentsInChildren<Collider>();
        foreach(Collider colliders in collider) {
            colliders.enabled = false;
        }
    }

    /// <summary>
    /// Every entry needs an OffMeshLink; the links stay active until the free view's
    /// CloseAllOffMeshLink.
    /// </summary>
    void OpenOffMeshLink(Transform[] obj) {
        if(obj != null) {
            for(int i = 0; i < obj.Length; i++) {
                obj[i].GetComponent<OffMeshLink>().activated = true;
            }
        }
    }
    void CloseAllOffMeshLink(Transform obj) {
        OffMeshLink[] offMeshLink = obj.GetComponentsInChildren<OffMeshLink>();
        foreach(OffMeshLink offMeshLinks in offMeshLink) {
            offMeshLinks.activated = false;
        }
    }
    #endregion
    /// <summary>
    /// Sets an agent destination from the last release. A layerMaskNum of 10 also requires the
    /// ground under the player to have layer index 10, while -1 skips that test. In both cases the
    /// release must recast onto an object with a complete path. The press must be a tap of at most
    /// 35 frames with click.stime at 50; otherwise the hold count is cleared.
    /// </summary>
    void Move(int layerMaskNum) {
        if(hitPosition.transform != null) {
            // Stored before the recast, so PlaySanJiao marks the clicked object.
            road = hitPosition.transform.position;
        }
        if(layerMaskNum != -1) {
            // The && chain short-circuits, so the raycast and path are computed only when the
            // earlier terms hold; GetMouseButtonUp limits a move to the release frame.
            if(Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood, -1) &&
            Physics.Raycast(ray, out hitPosition, 1000, -1) &&
            Input.GetMouseButtonUp(0) &&
            hitRood.transform.gameObject.layer == layerMaskNum &&
            agent.CalculatePath(hitPosition.transform.position, path) &&
            path.status == NavMeshPathStatus.PathComplete
            ) {
                if(MouseDownTime <= 35 && click.stime == 50) {
                    PlaySanJiao();
                    agent.SetDestination(hitPosition.transform.position);
                }
                else {
                    MouseDownTime = 0;
                }
            }
        }else if(layerMaskNum == -1 &&
            hitPosition.transform != null &&
            Physics.Raycast(ray, out hitPosition, 1000, -1) &&
            Input.GetMouseButtonUp(0) &&
            agent.CalculatePath(hitPosition.transform.position, path) &&
            path.status == NavMeshPathStatus.PathComplete
            ) {
            if(MouseDownTime <= 35 && click.stime == 50) {
                PlaySanJiao();
                agent.SetDestination(hitPosition.transform.position);
            }
            else {
                MouseDownTime = 0;
            }
        }
    }
    /// <summary>
    /// When the agent is on a link in a side view and the cooldown is 0, being within 5.5 units of
    /// either end finishes the link at once and restarts the 10-frame cooldown.
    /// </summary>
    void OffMeshLinkTp() {
        if(agent.isOnOffMeshLink && sceneNum != "freedom" && time == 0) {
            if(Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5) {
                agent.CompleteOffMeshLink();
                time = 10;
            }
            if(Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.5) {
                agent.CompleteOffMeshLink();
                time = 10;
            }
        }
    }
    /// <summary>
    /// With two entries only obj[1] is checked; with more, obj[1] and obj[2] are checked. If the
    /// player stands on a checked object, it is lifted to 5 units above obj[0] and sent there.
    /// </summary>
    void RepeatPoint(Transform[] obj) {
        if(obj != null && obj.Length != 0) {
            if(obj.Length <= 2) {
                if(obj[1] == hitColour.transform) {
                    player.transform.position = obj[0].position + 5 * Vector3.up;
                    agent.SetDestination(obj[0].position);
                }
            }else if(obj[1] == hitColour.transform || obj[2] == hitColour.transform) {
                player.transform.position = obj[0].position + 5 * Vector3.up;
                agent.SetDestination(obj[0].position);
            }
        }
    }
    /// <summary>
    /// If the line from mainCamera to this transform first hits layer 8, the alpha is left as it
    /// is; otherwise the three lines fade to alpha 0.2.
    /// </summary>
    void ChangeColour() {
        if(Physics.Linecast(mainCamera.transform.position, transform.position, out hitPlayer, -1) && hitPlayer.transform.gameObject.layer == 8) {
        }else {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 0.2f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 0.2f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 0.2f);
        }
        if(hitColour.transform != null) {
            layerNum = hitColour.transform.gameObject.layer;
        }
        // Grounds on layers 9 and 10 override the fade with fixed colours; other layers keep the
        // faded colours.
        if(layerNum == 9) {
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }
        if(layerNum == 10) {
            renderer[0].material.color = red;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
        }

    }
    /// <summary>
    /// Plain colours: the first line opaque, the other two half transparent.
    /// </summary>
    void ChangeWhite() {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// While the player stands on finalPoint, this shows the panel and rewrites the save on every
    /// such frame. Level.txt must already exist, or StreamReader throws.
    /// </summary>
    void FinalTarget() {
        if(hitColour.transform != null && hitColour.transform == finalPoint) {
            // The save is Level.txt inside persistentDataPath.
            FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
            panel.SetActive(true);
            StreamReader reader = new StreamReader(Application.persistentDataPath + "/Level.txt");//加载文件
            string data = reader.ReadToEnd(); //把文件全部数据给了字符串data
            reader.Close();//关闭文件
            reader.Dispose();
            // JsonUtility keeps only Level's serialisable fields across the read and write.
            Level level = JsonUtility.FromJson<Level>(data);
            level.level5 = 1;
            string jsonStr = JsonUtility.ToJson(level);
            //写入文件
            StreamWriter writer = file.CreateText();
            writer.Write(jsonStr);//写入
            writer.Close();
            writer.Dispose();

        }
    }

    string JsonPath() {
        return Application.streamingAssetsPath + "Level.json";
    }

    /// <summary>
    /// Shows the marker 1 unit above road and plays its animation.
    /// </summary>
    void PlaySanJiao() {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1f, 0);
        sanjiaoAnim.Play("标记");
    }

}

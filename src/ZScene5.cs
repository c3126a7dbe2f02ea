/*
 * Runs one puzzle level. The object carrying this component is a camera rig that either orbits a
 * target in a free view or glides to one of four fixed side views picked on a double-click, while
 * clicks steer a NavMeshAgent player. Each Update first uses a downward line cast from the player
 * to find the tile it stands on (hitColour), then turns a rotating base when its handle has been
 * clicked, then runs the branch for the current view. A settled side view enables that side's
 * off-mesh links, disables chosen colliders and may narrow the agent's area mask; free view
 * reopens all colliders and closes all links every frame. Standing on finalPoint shows a panel and
 * marks the level as done in a saved JSON file.
 */
using System.IO;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Needs a MouseClick component on the same object; playerCamera and light copy this object's pose
/// every frame instead of being moved themselves.
/// </summary>
public class ZScene5 : MonoBehaviour
{
    public Transform player;
    public Transform playerCamera;

    //包含所有触发器的父物体
    public Transform AllTrigerFather;
    //包含所有offmeshlink的父物体
    public Transform AllOffMeshLinkFather;

    public Transform rotateBase;
    public Transform rotatehandle;

    //摄像机角度和位置变化量，变化速度
    private int time = 50;
    /// <summary>
    /// Glide speeds per second: 150 units for position and 50 degrees for each Euler component, so
    /// a turn from yaw 140 to the front's 180 takes 40 / 50 = 0.8 s.
    /// </summary>
    private float screenSpeed = 150;
    private float screenSpeed1 = 50;
    /// <summary>
    /// Each side pose sits 70 units from the origin at height 10 and faces inward: front at +z
    /// looking along yaw 180, left at +x with yaw 270.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);
    private Vector3 frontPosition = new Vector3(0, 10, 70);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    /// <summary>
    /// Same pose as backAngle written as 360, so a glide that starts at a yaw between 315 and 360
    /// climbs to 360 instead of swinging down through 180.
    /// </summary>
    private Vector3 backAngle2 = new Vector3(0, 360, 0);
    private Vector3 backPosition = new Vector3(0, 10, -70);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(70, 10, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-70, 10, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 50, 0);

    //角色初始状态
    private NavMeshAgent agent;
    /// <summary>
    /// Holds "freedom" or the side that Status picked: "front", "back", "left" or "right".
    /// </summary>
    private string sceneNum;
    private MouseClick click;
    /// <summary>
    /// Free-view pose saved on entering a side view and restored by the double-click that returns
    /// to free view.
    /// </summary>
    private Vector3 position;
    private Vector3 angle;

    //底盘初始状态
    private Quaternion firstRotation = Quaternion.Euler(-90f, 0f, 0f);
    private Quaternion secondRotation = Quaternion.Euler(-90f, 0f, 90f);
    private Quaternion thirdRotation = Quaternion.Euler(-90f, 0f, 180f);
    private Quaternion forthRotation = Quaternion.Euler(-90f, 0f, 270f);
    /// <summary>
    /// Set to 1 by a click on rotatehandle; while it is 1, RotateBaseMove turns the base one step
    /// and Move keeps pinning the agent's destination to its current tile.
    /// </summary>
    private int rotateAllow = 0;
    /// <summary>
    /// Index 1 to 4 of the base rotation reached last, matching firstRotation to forthRotation; it
    /// advances by one per finished turn and wraps from 4 to 1.
    /// </summary>
    private int rotateState = 1;
    /// <summary>
    /// Lets a refused turn play the handle animation once per click.
    /// </summary>
    private int animPlayAllow = 0;

    //面朝相应视角四个OMlink（随底盘不变）
    public Transform[] frontOffMeshlink;
    /// <summary>
    /// Per-side lists used once the camera has settled: RedRoad tiles enable the side's actions,
    /// RedRay objects are the click targets that may move the player, CloseObject colliders get
    /// disabled, RepeatPoint holds a warp target at index 0 and trigger tiles at 1 and 2, and
    /// Special tiles force the white colours for some rotateState values.
    /// </summary>
    public Transform[] frontRedRay;
    public Transform[] frontRedRoad;
    public Transform[] frontCloseObject;
    public Transform[] frontRepeatPoint;
    public Transform[] frontSpecial;
    public Transform[] backOffMeshlink;
    public Transform[] backRedRay;
    public Transform[] backRedRoad;
    public Transform[] backCloseObject;
    public Transform[] backRepeatPoint;
    public Transform[] backSpecial;
    public Transform[] backSpecial1;
    public Transform[] rightOffMeshlink;
    public Transform[] rightRedRay;
    public Transform[] rightRedRoad;
    public Transform[] rightCloseObject;
    public Transform[] rightRepeatPoint;
    public Transform[] rightSpecial;
    public Transform[] leftOffMeshlink;
    public Transform[] leftRedRay;
    public Transform[] leftRedRoad;
    public Transform[] leftCloseObject;
    public Transform[] leftRepeatPoint;
    public Transform[] leftSpecial;
    /// <summary>
    /// disRotateN lists tiles that block the turn out of rotateState N while the player stands on
    /// them; moveTrigger tiles block every turn.
    /// </summary>
    public Transform[] disRotate1;
    public Transform[] disRotate2;
    public Transform[] disRotate3;
    public Transform[] disRotate4;
    public Transform[] moveTrigger;

    //NavMeshAgent的Layer
    private int frontLayer = 8;
    private int backLayer = 16;
    private int rightLayer = 32;
    private int leftLayer = 64;
    /// <summary>
    /// NavMesh area masks with one bit per area: 121 = 1 + 8 + 16 + 32 + 64. The left view's 121 -
    /// 32 = 89 drops only the right area, and the right view's 121 - 64 = 57 drops only the left
    /// area.
    /// </summary>
    private int allLayer = 121;
    /// <summary>
    /// Last area mask given to the agent; free view resets it to allLayer every frame.
    /// </summary>
    private int navLayer = 1;

    //改变颜色
    private MeshRenderer[]  renderer = new MeshRenderer[5];
    private Animation handleAnim;
    /// <summary>
    /// The transparent variants keep the same RGB with alpha 0.5.
    /// </summary>
    private Color white = new Color(212 / 255.0f, 191 / 255.0f, 164 / 255.0f, 255f / 255.0f);
    private Color whiteTransparent = new Color(212 / 255.0f, 191 / 255.0f, 164 / 255.0f, 0.5f);
    private Color red = new Color(229 / 255.0f, 135 / 255.0f, 128 / 255.0f, 255f / 255.0f);
    private Color redTransparent = new Color(229 / 255.0f, 135 / 255.0f, 128 / 255.0f, 0.5f);
    private Color test = new Color(229 / 255.0f, 112 / 255.0f, 128 / 255.0f, 255 / 255.0f);

    //射线检测
    private RaycastHit firstHitPosition;
    private RaycastHit hitColour;//射线检测接触点指向的game object
    private RaycastHit hitHandle;
    /// <summary>
    /// Stays 0 until RepeatPoint has run once in the current side view; cleared when a double-click
    /// leaves free view.
    /// </summary>
    private int repeatPointCount = 0;

    //旋转设置
    public Transform light;
    public Transform target;
    /// <summary>
    /// Degrees per frame for the free view's automatic snap toward the nearest 90-degree yaw.
    /// </summary>
    public float rotateSpeed;

    //追踪小车移动
    private RaycastHit hitRood;
    /// <summary>
    /// Result of the last click raycast. Update sets it on mouse release, and Move both reads it
    /// for the marker position and casts it again.
    /// </summary>
    private RaycastHit hitPosition;
    private Ray ray;
    private NavMeshPath path;
    private Vector3 road;//点击的位置

    //记录小车上一帧和这一帧的状态
    private Animation anim;

    //先到达某一层再通过offmeshlink的操作
    private RaycastHit hitPlayer;
    /// <summary>
    /// Layer of the last tile seen under the player. It keeps its value on frames with no tile, so
    /// ChangeColour's colours persist.
    /// </summary>
    private int layerNum;
    //游戏结束条件
    public Transform mainCamera;
    public Transform finalPoint;
    public GameObject panel;
    public GameObject sanjiao;
    private Animation sanjiaoAnim;


    // Start is called before the first frame update
    void Start()
    {
        // Only the first three of the five renderer slots are filled, and only those three are
        // recoloured.
        renderer[0] = player.transform.Find("Line001").GetComponent<MeshRenderer>();
        renderer[1] = player.transform.Find("Line002").GetComponent<MeshRenderer>();
        renderer[2] = player.transform.Find("Line003").GetComponent<MeshRenderer>();
        anim = player.GetComponent<Animation>();
        layerNum = 0;

        // Replaced with allLayer on the first free-view frame.
        navLayer = 1;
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
        // Runs before the downward line cast, so it checks the tile found on the previous frame.
        FinalTarget();
        //双击相机视角切换
        click.AllowMove();
        print(rotateState);
        anim.Play("菱形");
        // Casts from 1 to 10 units below the player; with no hit, hitColour.transform is null, and
        // every tile check treats that as no tile.
        Physics.Linecast(player.transform.position - 1 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitColour);
        // Copied before the view switch moves this object, so the camera and light show the
        // previous frame's pose.
        playerCamera.position = transform.position;
        playerCamera.eulerAngles = transform.eulerAngles;
        light.transform.position = transform.position;
        // The light sits at the rig but is pitched 15 degrees further down, with no roll.
        light.eulerAngles = new Vector3(transform.eulerAngles.x + 15, transform.eulerAngles.y, 0f);
        // Runs before this frame's mouse-release check, so a click on the handle starts the turn
        // on the next frame.
        RotateBaseMove();
        // Counts frames while the button is held. The press frame resets the count to 0 after its
        // increment, so only held frames after the press are counted, and Move treats 35 or fewer
        // as a click.
        if (Input.GetMouseButton(0))//鼠标按下未松开计时
        {
            MouseDownTime += 1;
        }
        if (Input.GetMouseButtonDown(0))//鼠标按下瞬间归零
        {
            MouseDownTime = 0;
        }
        if (Input.GetMouseButtonUp(0))//左键放开
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);//创建射线
            Physics.Raycast(ray, out hitPosition, 1000);//初始点击位置
            // Mask 1 << 1 = 2 limits this cast to physics layer 1, where the handle must sit to be
            // found.
            Physics.Raycast(ray, out hitHandle, 1000, 1 << 1);//有关层
            if (hitHandle.transform != null && hitHandle.transform == rotatehandle)
            {
                rotateAllow = 1;//旋转标志位置1，准备旋转
                animPlayAllow = 1;
            }
        }
        if (time != 0)//标志牌闪烁间隔
        {
            time -= 1;
        }
        // A double-click toggles between free view and the side view picked from the current yaw.
        if (click.DoubleClick())//双击
        {
            // Move accepts a click only while click.stime equals 50, so this reset keeps the
            // double-click's own release from also moving the player later in this frame.
            click.stime = 0;
            if (hitColour.transform != null)//目的地指向改变
            {
                agent.enabled = false;//取消传送到离目的地最近点的过程
                agent.enabled = true;
                // Re-targets the agent to the centre of the tile it stands on, so it stops there
                // instead of finishing an earlier walk.
                agent.SetDestination(hitColour.transform.position);
            }
            if (sceneNum == "freedom")//视角过程
            {
                repeatPointCount = 0;
                // Hides every physics layer except 8 during side views; -1 shows all layers again.
                playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;//自由视角-》以相应视角
                position = transform.position;//计算角度位置信息
                angle = transform.eulerAngles;
                // May change sceneNum; position and angle are saved first so the later return
                // restores the exact free pose.
                Status();
                // A pitch that picks no side keeps the free view with every layer.
                if (sceneNum == "freedom")
                {
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                }
            }
            else//相应视角-》自由视角
            {
                playerCamera.GetComponent<Camera>().cullingMask = -1;
                sceneNum = "freedom";
                // Re-enables every collider that side views disabled, since nothing else undoes
                // CloseTrigger.
                OpenAllTrigger(AllTrigerFather);//自由视角与相应视角时触发器状态
                transform.position = position;//自由视角回到相应视角时的位置角度
                transform.eulerAngles = angle;
            }
        }
        switch (sceneNum)//自由视角
        {
            case "freedom":
                {
                    // Runs every free-view frame, so links opened by a side view never stay active
                    // in free view, and only one side's links can be open at a time.
                    CloseAllOffMeshLink(AllOffMeshLinkFather);
                    navLayer = allLayer;
                    agent.areaMask = navLayer;
                    ChangeColour();
                    camerarotate();
                    Move(-1);
                }
                break;
            case "front"://前视角
                {
                    // Glides toward the fixed pose until Unity's approximate Vector3 equality
                    // reports it reached; the side logic below runs only after arrival.
                    if (transform.eulerAngles != frontAngle || transform.position != frontPosition)
                    {
                        // Euler x above 180 means the rig is pitched upward, e.g. 350. Moving that
                        // toward 0 with MoveTowards would pass through 180, so x is set to 1 first
                        // and then eased to 0.
                        if (transform.eulerAngles.x > 180)//归零过程中x轴超过180度时归零
                        {
                            transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                        }
                        // Status picks front only for yaw 135 to 225, so the yaw moves straight to
                        // 180 without crossing the 0/360 wrap.
                        transform.position = Vector3.MoveTowards(transform.position, frontPosition, screenSpeed * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, screenSpeed1 * Time.deltaTime);
                    }
                    else
                    {
                        // Off this side's red road the player is drawn white; on it the current
                        // colours stay.
                        if (ContainRoad(frontRedRoad) == false)
                        {
                            ChangeWhite();
                        }
                        // These tiles count only at rotateState 2 or 4; each side tests its own
                        // states.
                        if (ContainRoad(frontSpecial))
                        {
                            if (rotateState == 2 || rotateState == 4)
                            {
                                ChangeWhite();
                            }
                        }
                        // Runs the warp check once per visit to this view, on the first settled
                        // frame.
                        if (repeatPointCount == 0)
                        {
                            RepeatPoint(frontRepeatPoint);
                            repeatPointCount = 1;
                        }
                        // Only on a red road tile: a click on a red ray object may move the
                        // player, then the side's colliders close, its links open and link
                        // teleport is checked.
                        if (ContainRoad(frontRedRoad))
                        {
                            if (ContainColour(hitPosition, frontRedRay))
                            {
                                // 10 is the physics layer the player's tile must be on for the
                                // click to be accepted; see Move.
                                Move(10);
                            }
                            CloseTrigger(frontCloseObject);
                            OpenOffMeshLink(frontOffMeshlink);
                            OffMeshLinkTp();
                        }
                    }
                }
                break;
            case "back"://后视角
                {
                    if (transform.eulerAngles != backAngle || transform.position != backPosition)
                    {
                        if (transform.eulerAngles.x > 180)
                        {
                            transform.eulerAngles = new Vector3(1, transform.eulerAngles.y, transform.eulerAngles.z);
                        }
                        // A yaw from 315 upward heads to 360 so it keeps rising; a yaw from 0 to
                        // 45 heads down to 0.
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
                        if (ContainRoad(backRedRoad) == false)
                        {
                            ChangeWhite();
                        }
                        if (ContainRoad(backSpecial))
                        {
                            if (rotateState == 2 || rotateState == 4)
                            {
                                ChangeWhite();
                            }
                        }
                        if (ContainRoad(backSpecial1))
                        {
                            if (rotateState == 1 || rotateState == 3)
                            {
                                ChangeWhite();
                            }
                        }
                        if (repeatPointCount == 0)
                        {
                            RepeatPoint(backRepeatPoint);
                            repeatPointCount = 1;
                        }
                        if (ContainRoad(backRedRoad))
                        {
                            if (ContainColour(hitPosition, backRedRay))
                            {
                                Move(10);
                            }
                            CloseTrigger(backCloseObject);
                            OpenOffMeshLink(backOffMeshlink);
                            OffMeshLinkTp();
                        }
                    }
                }
                break;
            case "left":
                {
                    if (transform.eulerAngles != leftAngle || transform.position != leftPosition)//左视角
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
                        // Excludes the right area (121 - 32 = 89) on every settled frame, before
                        // the tile checks run.
                        navLayer = allLayer - rightLayer;
                        agent.areaMask = navLayer;
                        if (ContainRoad(leftRedRoad) == false)
                        {
                            ChangeWhite();
                        }
                        if (ContainRoad(leftSpecial))
                        {
                            if (rotateState == 1 || rotateState == 3)
                            {
                                ChangeWhite();
                            }
                        }
                        if (repeatPointCount == 0)
                        {
                            RepeatPoint(leftRepeatPoint);
                            repeatPointCount = 1;
                        }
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
            case "right"://右视角
                {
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
                        if (ContainRoad(rightRedRoad) == false)
                        {
                            ChangeWhite();
                        }
                        if (ContainRoad(rightSpecial))
                        {
                            if (rotateState == 1 || rotateState == 3)
                            {
                                ChangeWhite();
                            }
                        }
                        if (repeatPointCount == 0)
                        {
                            RepeatPoint(rightRepeatPoint);
                            repeatPointCount = 1;
                        }
                        if (ContainRoad(rightRedRoad))
                        {
                            if (ContainColour(hitPosition, rightRedRay))
                            {
                                // Set only when the click hit a right red ray object: 121 - 64 =
                                // 57 excludes the left area.
                                navLayer = allLayer - leftLayer;
                                agent.areaMask = navLayer;
                                Move(10);
                            }
                            CloseTrigger(rightCloseObject);
                            OpenOffMeshLink(rightOffMeshlink);
                            OffMeshLinkTp();
                        }

                    }
                }
                break;
            case "top"://俯视角
                break;
        }
    }

    /// <summary>
    /// In free view a one-finger drag orbits the rig around target; otherwise the yaw drifts toward
    /// the nearest multiple of 90.
    /// </summary>
    private void camerarotate()//自由视角场景内旋转，X轴90-360旋转
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                float mouseXMove = Input.GetAxis("Mouse X");//静态视角移动
                float mouseYMove = -Input.GetAxis("Mouse Y");
                transform.RotateAround(target.transform.position, Vector3.up, mouseXMove * 2.5f);
                // Pitch changes by 2.5 degrees per axis unit. It is free between 0 and 75 (x reads
                // in 0..360, so -1 acts as 0); between 75 and 90 it may only lower x, and from 300
                // up it may only raise x, back toward level.
                if (transform.eulerAngles.x <= 75 && transform.eulerAngles.x >= -1)
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseYMove * 2.5f);
                }
                else if (transform.eulerAngles.x > 75 && mouseYMove < 0 && transform.eulerAngles.x <= 90)
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseYMove * 2.5f);
                }
                else if (transform.eulerAngles.x >= 300 && mouseYMove >= 0)
                {
                    transform.RotateAround(target.transform.position, transform.right, mouseYMove * 2.5f);
                }
                // Returning skips the snap below, so the yaw holds still while the finger drags.
                return;
            }
        }
        // Skipped for a steep pitch (75 to 180). Each 45-degree band turns toward its nearest
        // quarter, with Vector3.down lowering yaw and Vector3.up raising it: yaw 100 falls in
        // 90..135 and turns down toward 90, and yaw 330 turns up toward 360.
        if (transform.eulerAngles.x <= 75 || transform.eulerAngles.x > 180)//y轴旋转方向修改
        {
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
    /// Maps the yaw of a pose that is not too steep to a side: yaw 200 gives "front", 250 "left",
    /// 10 or 330 "back" and 100 "right". These bands keep every side glide from crossing the 0/360
    /// wrap.
    /// </summary>
    private void Status()//X轴旋转角度小于180度时不记录视角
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
    /// True when the tile under the player (hitColour) is one of the entries; a null array gives
    /// false.
    /// </summary>
    private bool ContainRoad(Transform[] tf)//接触点是否包含某组路标
    {
        if (tf != null)
        {
            foreach (Transform tfs in tf)
            {
                if (hitColour.transform == tfs)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same membership test as ContainRoad, but for any hit; it is used with the last click hit.
    /// </summary>
    private bool ContainColour(RaycastHit hit,Transform[] tf)//接触点是否包含某组颜色
    {
        if (tf != null)
        {
            foreach (Transform tfs in tf)
            {
                if (hit.transform == tfs)
                {
                    return true;
                }
            }
        }
        return false;
    }

    private void OpenTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform tfs in tf)
            {
                tfs.GetComponent<Collider>().enabled = true;
            }
        }
    }
    
    /// <summary>
    /// Each entry is expected to carry a Collider, since GetComponent's result is used directly.
    /// </summary>
    private void CloseTrigger(Transform[] tf)
    {
        if (tf != null)
        {
            foreach (Transform tfs in tf)
            {
                tfs.GetComponent<Collider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// GetComponentsInChildren also returns the parent's own colliders and, by default, skips
    /// inactive objects.
    /// </summary>
    private void OpenAllTrigger(Transform tf)
    {
        Collider[] colliders = tf.GetComponentsInChildren<Collider>();
        foreach (Collider tfc in colliders)
        {
            tfc.enabled = true;
        }
    }

    private void CloseAllTrigger(Transform tf)
    {
        Collider[] colliders= tf.GetComponentsInChildren<Collider>();
        foreach (Collider tfc in colliders)
        {
            tfc.enabled = false;
        }
    }

    /// <summary>
    /// Activates the OffMeshLink on each entry; CloseAllOffMeshLink undoes this on the next
    /// free-view frame.
    /// </summary>
    private void OpenOffMeshLink(Transform[] offMeshLinkTF)
    {
        if (offMeshLinkTF != null)
        {
            foreach (Transform offMeshLink in offMeshLinkTF)
            {
                offMeshLink.GetComponent<OffMeshLink>().activated = true;
            }
        }
    }

    private void CloseAllOffMeshLink(Transform tf)
    {
        OffMeshLink[] offMeshLink = tf.GetComponentsInChildren<OffMeshLink>();
        foreach(OffMeshLink tfc in offMeshLink)
        {
            tfc.activated = false;
        }
    }

    /// <summary>
    /// Frames the left button has been held, counted in Update; see the click test in Move.
    /// </summary>
    private int MouseDownTime = 0;//移动方式实现
    /// <summary>
    /// layerMaskNum -1 means free movement; any other value is a physics layer index that the
    /// player's current tile must be on. A move is accepted only on the release frame, for a short
    /// press of 35 frames or fewer, with click.stime at 50 and a complete NavMesh path; a longer
    /// press only clears the counter.
    /// </summary>
    private void Move(int layerMaskNum)
    {
        // While the base turns, the destination is reset every frame to the tile under the player,
        // so the agent rides along with it.
        if (rotateAllow == 1)
        {
            if (hitColour.transform != null)
            {
                agent.SetDestination(hitColour.transform.position);//重新确定目的地防止当前目的地位置移动,防止最开始target出错
            }
        }
        // road keeps the clicked object's position for the marker and is left unchanged when a
        // click hits nothing.
        if (hitPosition.transform != null)
        {
            road = hitPosition.transform.position;//目的地描述画面
        }
        if (layerMaskNum != -1)//x轴旋转90度到360度时，layerMask = 10代表只检测这一层，视角改变，offmeshlink状态改变，不用一次只能点击一个位置
        {
            // Casts 3 to 10 units below the player. The ray is the one from the last release, so
            // on the release frame the recast matches that click.
            if (Physics.Linecast(player.transform.position - 3 * Vector3.up, player.transform.position - 10 * Vector3.up, out hitRood))
            {
                if (Physics.Raycast(ray, out hitPosition, 1000))
                {
                    // CalculatePath uses the agent's current areaMask, so the side-view masks
                    // decide whether a target counts as reachable.
                    if (Input.GetMouseButtonUp(0)
                        && hitRood.transform.gameObject.layer == layerMaskNum//有关层
                        && agent.CalculatePath(hitPosition.transform.position, path)//有关寻路完整性
                        && (path.status == NavMeshPathStatus.PathComplete)
                        )//安全行走
                    {//鼠标两种模式
                        // For example, a 20-frame press with stime at 50 moves the player, while a
                        // 50-frame press only resets MouseDownTime.
                        if (MouseDownTime <= 35 && click.stime == 50)//点击
                        {
                            PlaySanJiao();
                            agent.SetDestination(hitPosition.transform.position);
                        }
                        else//按下
                        {
                            MouseDownTime = 0;
                        }
                    }
                }
            }
        }
        else//自由移动
        {
            if (Physics.Raycast(ray, out hitPosition, 1000) 
             &&  Input.GetMouseButtonUp(0)
             && hitPosition.transform != null
             && agent.CalculatePath(hitPosition.transform.position, path)//有关寻路完整性
             && (path.status == NavMeshPathStatus.PathComplete))//安全行走
            {
                if (MouseDownTime <= 35 && click.stime == 50)//点击
                {
                    PlaySanJiao();
                    agent.SetDestination(hitPosition.transform.position);
                }
                else//按下
                {
                    MouseDownTime = 0;
                }
            }
        }
    }

    /// <summary>
    /// In side views, moves the agent across an active off-mesh link at once when it is within 5.5
    /// units of either end, with time == 0 acting as a cooldown.
    /// </summary>
    private void OffMeshLinkTp()
    {
        if (agent.isOnOffMeshLink && sceneNum != "freedom" && time == 0)//link两端短暂帮助停留时间
        {
            if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.5f)//传送
            {
                agent.CompleteOffMeshLink();
                // Update lowers time by one per frame, so no further jump happens for 10 frames;
                // time starts at 50, which also delays the first jump.
                time = 10;
            }
            if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.5f)//传送
            {
                agent.CompleteOffMeshLink();
                time = 10;
            }
        }
    }

    /// <summary>
    /// If the player stands on tf[1], or on tf[2] when there are three or more entries, the agent
    /// is warped 4 units above tf[0]; entries past index 2 are ignored.
    /// </summary>
    private void RepeatPoint(Transform[] tf)//重复点问题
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
    /// Free-view colouring of the player's three meshes, based on the tile under the player.
    /// </summary>
    private void ChangeColour()
    {
        // When the line from mainCamera to the rig is clear or its first hit is not on layer 8,
        // alpha drops to 51/255 = 0.2 on all three meshes.
        if (!Physics.Linecast(mainCamera.position, transform.position, out hitPlayer) || hitPlayer.transform.gameObject.layer != 8)
        {
            renderer[0].material.color = new Color(renderer[0].material.color.r, renderer[0].material.color.g, renderer[0].material.color.b, 51 / 255.0f);
            renderer[1].material.color = new Color(renderer[1].material.color.r, renderer[1].material.color.g, renderer[1].material.color.b, 51 / 255.0f);
            renderer[2].material.color = new Color(renderer[2].material.color.r, renderer[2].material.color.g, renderer[2].material.color.b, 51 / 255.0f);
        }
        // On layers 9 and 10 the code below then overwrites all three colours, faded alpha
        // included; on other layers the colours from earlier frames stay.
        if (hitColour.transform != null)
        {
            layerNum = hitColour.transform.gameObject.layer;
        }
        if (layerNum == 9)//目的地不可达
        {
            renderer[0].material.color = white;
            renderer[1].material.color = redTransparent;
            renderer[2].material.color = whiteTransparent;
        }
        if (layerNum == 10)//目的地可达
        {
            renderer[0].material.color = red;
            renderer[1].material.color = whiteTransparent;
            renderer[2].material.color = whiteTransparent;
        }
    }

    /// <summary>
    /// Side-view default: the first mesh is solid, the other two half transparent.
    /// </summary>
    private void ChangeWhite()
    {
        renderer[0].material.color = white;
        renderer[1].material.color = whiteTransparent;
        renderer[2].material.color = whiteTransparent;
    }

    /// <summary>
    /// Advances a base turn by one frame. If the player's tile blocks the current state, the handle
    /// animation plays once and the request is dropped; otherwise the base eases on and the state
    /// advances on arrival.
    /// </summary>
    private void RotateBaseMove()//根据状态改变底盘
    {
        if (rotateAllow == 1)
        {
            switch (rotateState)
            {
                case 1:
                    if (ContainRoad(disRotate1)||ContainRoad(moveTrigger))
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    else
                    {
                        if (rotateBase.rotation != secondRotation)//目前角度不是第二状态的角度时
                        {
                            // Lerp with t = 4 × deltaTime closes a fixed share of the remaining
                            // angle each frame. At 60 fps t ≈ 0.067, so a 90-degree gap shrinks to
                            // about 84 degrees after one frame, and the state changes only once
                            // Quaternion equality's tolerance is met.
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, secondRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            // Clears rotateAllow so the next turn needs another handle click.
                            rotateState = 2;
                        }
                    }
                    break;
                case 2:
                    if (ContainRoad(disRotate2)||ContainRoad(moveTrigger))
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    else
                    {
                        if (rotateBase.rotation != thirdRotation)//目前角度不是第三状态的角度时
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, thirdRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 3;
                        }
                    }
                    break;
                case 3:
                    if (ContainRoad(disRotate3) || ContainRoad(moveTrigger))
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    else
                    {
                        if (rotateBase.rotation != forthRotation)//目前角度不是第四状态的角度时
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, forthRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 4;
                        }
                    }
                    break;
                // Turns from z 270 back to z 0, closing the cycle 1, 2, 3, 4, 1.
                case 4:
                    if (ContainRoad(disRotate4) || ContainRoad(moveTrigger))
                    {
                        if (animPlayAllow == 1)
                        {
                            handleAnim.Play("旋转把手");
                            rotateAllow = 0;
                            animPlayAllow = 0;
                        }
                    }
                    else
                    {
                        if (rotateBase.rotation == Quaternion.Euler(-90f, 0f, 360f))
                        {
                            rotateBase.rotation = Quaternion.Euler(-90f, 0f, 0f);
                        }
                        if (rotateBase.rotation != firstRotation)//目前角度不是第一状态的角度时
                        {
                            rotateBase.transform.rotation = Quaternion.Lerp(rotateBase.rotation, firstRotation, Time.deltaTime * 4);
                        }
                        else
                        {
                            rotateAllow = 0;
                            rotateState = 1;
                        }
                    }
                    break;
                default:
                    break;
            }
        }
    }
     
    /// <summary>
    /// Completes the level when the tile under the player is finalPoint: the panel is shown, the
    /// saved Level JSON is read, level6 is set to 1 and the JSON is written back.
    /// </summary>
    private void FinalTarget()
    {
        if (hitColour.transform != null)
        {
            if (hitColour.transform == finalPoint)
            {
                // The file is Level.txt inside persistentDataPath. It must already exist, because
                // it is read before it is rewritten. This runs every frame while the player stands
                // on finalPoint.
                FileInfo file = new FileInfo(Application.persistentDataPath + "/Level.txt");
                panel.SetActive(true);
                StreamReader sReader = new StreamReader(Application.persistentDataPath + "/Level.txt");
                string jsondata = sReader.ReadToEnd();
                sReader.Close();
                sReader.Dispose();
                Level level = JsonUtility.FromJson<Level>(jsondata);
                level.level6 = 1;
                string json = JsonUtility.ToJson(level);
                // CreateText replaces the file's whole content with the new JSON.
                StreamWriter sWrite = file.CreateText();
                sWrite.Write(json);
                sWrite.Close();
                sWrite.Dispose();
            }
        }
    }

    private string JsonPath()
    {
        return Application.streamingAssetsPath + "Level.json";
    }
    
    /// <summary>
    /// Shows the marker 1 unit above road, which Move sets from the clicked object, and plays its
    /// "标记" animation again.
    /// </summary>
    private void PlaySanJiao()
    {
        sanjiao.gameObject.SetActive(true);
        sanjiao.transform.position = road + new Vector3(0, 1, 0);
        sanjiaoAnim.Play("标记");
    }
}

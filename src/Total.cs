/*
 * Drives a camera rig that either orbits the player freely or snaps to one of five fixed views,
 * and steers the player's NavMeshAgent from mouse clicks. Each frame, Update asks MouseClick for a
 * double-click, which toggles between free mode and a fixed view that Status chooses from the
 * rig's current angles. Update then runs that mode's step: switching jump-point links, setting the
 * player camera's culling mask, posing the rig and calling Move with a mode-specific layer.
 * Finally the player camera copies the rig's pose, and the time countdown shared with Move spaces
 * out link jumps.
 */
using UnityEngine;
using UnityEngine.AI;
public class Total : MonoBehaviour
{
    /// <summary>
    /// Frame countdown that Update lowers by 1 until it reaches 0. Move only jumps across an
    /// off-mesh link at 0 and then resets it to 50, so jumps are at least 50 frames apart.
    /// </summary>
    private int time = 50;
    public Transform target;                            // 目标物体
    public GameObject jumpPoint;                        // 动物启用跳点集合

    /// <summary>
    /// Each fixed view pairs an euler rotation with a world position. Update eases into the front
    /// pose but sets the other four directly.
    /// </summary>
    private Vector3 frontAngle = new Vector3(0, 180, 0);// 记录相机初始位置
    private Vector3 frontPosition = new Vector3(0, 25, 80);
    private Vector3 backAngle = new Vector3(0, 0, 0);
    private Vector3 backPosition = new Vector3(0, 35, -80);
    private Vector3 leftAngle = new Vector3(0, 270, 0);
    private Vector3 leftPosition = new Vector3(80, 35, 0);
    private Vector3 rightAngle = new Vector3(0, 90, 0);
    private Vector3 rightPosition = new Vector3(-80, 35, 0);
    private Vector3 topAngle = new Vector3(90, 0, 0);
    private Vector3 topPosition = new Vector3(0, 35, 0);

    public float speed;
    /// <summary>
    /// Holds freedom, front, back, left, right or top. Update's switch matches these exact strings,
    /// and Status only ever assigns the five fixed ones.
    /// </summary>
    private string sceneNum;                            // 场景状态判定
    // Move Angle
    public float speed2;
    // Camera Rotate Speed
    public float rotateSpeed;
    // Player
    public Transform player;
    // Player Camera
    public Transform playerCamera;
    private NavMeshAgent agent;                         // 角色的navmeshagent组件
    private NavMeshPath path;                           // 获取范围内的navmesh路径
    private Animation playerAnimation;                  // 角色动画
    private MouseClick click;                           // 鼠标双击

    private Ray ray;
    private RaycastHit hit;                             // 点击物品接收射线
    private RaycastHit hitLayer;                        // 点击地板接收射线
    private RaycastHit cuttonHit;                       // 射线检测

    /// <summary>
    /// Rig pose saved when leaving freedom, so the next double-click can put the camera back where
    /// it was.
    /// </summary>
    private Vector3 position;                           // 记录当前相机位置
    private Vector3 angle;                              // 记录当前相机角度
    // Start is called before the first frame update
    void Start()
    {
        agent = player.GetComponent<NavMeshAgent>();
        sceneNum = "freedom";
        click = transform.GetComponent<MouseClick>();
        playerAnimation = player.transform.GetComponent<Animation>();
        path = new NavMeshPath();

    }

    // Update is called once per frame
    void Update()
    {
        if (time != 0)
        {
            time--;
        }

        // 判断镜头状态
        // 双击判断
        if (click.DoubleClick())
        {
            // Targets the player's own position, which halts any walk in progress when the view
            // changes.
            agent.SetDestination(player.transform.position);

            // 只在自由场景下记录位置
            // 保证镜头不会困于固定环境
            if (sceneNum == "freedom")
            {
                position = transform.position;
                angle = transform.eulerAngles;
                // Status covers every yaw from 0 to 360, so a double-click in freedom always
                // switches to a fixed view.
                Status();
            }
            else
            {
                // Returning to freedom restores the saved pose, undoing the snap the fixed view
                // applied.
                sceneNum = "freedom";
                transform.position = position;
                transform.eulerAngles = angle;
            }

        }
        // 镜头指向人物
        Debug.DrawLine(transform.position, player.transform.position);

        switch (sceneNum)
        {
            case "freedom":
                {
                    // 加载动物层
                    JumpPoint(0);
                    // 相机渲染所有层
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    // 角色可以在所有层移动
                    player.transform.GetComponent<NavMeshAgent>().areaMask = -1;
                    // In freedom the rig orbits under mouse control, and Move(-1) allows clicking
                    // objects on any layer.
                    camerarotate();
                    Move(-1);
                    break;
                }
            case "front":
                {
                    // Until the rig is within 1 degree and 0.5 units of the front pose, it only
                    // moves there at speed2 per second. Clicks, link activation and the culling
                    // mask change wait until it arrives.
                    if (Vector3.Distance(transform.eulerAngles, frontAngle) < 1 && Vector3.Distance(transform.position, frontPosition) < 0.5)
                    {
                        // 加载玩家
                        CuttonRay();
                        // 加载人物层
                        JumpPoint(1);
                        // 镜头只渲染玩家层
                        playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                        // 角色保持移动方向上的移动
                        Move(9);
                    }
                    else// 镜头转动到正位置
                    {
                        transform.position = Vector3.MoveTowards(transform.position, frontPosition, speed2 * Time.deltaTime);
                        transform.eulerAngles = Vector3.MoveTowards(transform.eulerAngles, frontAngle, speed2 * Time.deltaTime);
                    }
                    break;
                }
            case "back":
                {
                    // 加载人物层
                    JumpPoint(1);
                    // 镜头只渲染玩家层
                    playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                    // 玩家射线检测
                    CuttonRay();
                    // 相机回到初始位置
                    transform.position = backPosition;
                    transform.eulerAngles = backAngle;
                    // 加载玩家可渲染层
                    Move(10);
                    break;
                }
            // In this view and the two that follow, Move gets int.MinValue. C# shifts use only the
            // low five bits, so 1 << int.MinValue is layer 0's mask, and no floor layer equals
            // int.MinValue, so only the jump-point part of Move can act.
            case "left":
                {
                    // 加载人物层
                    JumpPoint(1);
                    // 镜头只渲染玩家层
                    playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                    // 相机回到初始位置
                    transform.position = leftPosition;
                    transform.eulerAngles = leftAngle;
                    // 加载玩家可渲染层
                    Move(int.MinValue);
                    break;
                }
            // Unlike the other fixed views, right leaves the culling mask at -1, so every layer
            // stays visible.
            case "right":
                {
                    // 加载人物层
                    JumpPoint(1);
                    // 相机渲染所有层
                    playerCamera.GetComponent<Camera>().cullingMask = -1;
                    // 相机回到初始位置
                    transform.position = rightPosition;
                    transform.eulerAngles = rightAngle;
                    // 加载玩家可渲染层
                    Move(int.MinValue);
                    break;
                }
            case "top":
                {
                    // 加载人物层
                    JumpPoint(1);
                    // 镜头只渲染玩家层
                    playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
                    // 相机回到初始位置
                    transform.position = topPosition;
                    transform.eulerAngles = topAngle;
                    // 加载玩家可渲染层
                    Move(int.MinValue);
                    break;
                }
        }
        // 相机跟随相机子物体移动
        playerCamera.transform.position = transform.position;
        // Copied after the switch so the player camera shows the rig pose set in this frame.
        playerCamera.transform.rotation = transform.rotation;
    }
    // 角色移动判定
    public void Move(int layerMask)
    {
        // Called once per frame, with the ray cast from the main camera through the mouse cursor.
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // 禁止玩家点击地板打开的地道
        if (Physics.Linecast(player.transform.position,
            new Vector3(player.transform.position.x,
            player.transform.position.y - 10, player.transform.position.z),
            out hitLayer, -1) && Physics.Raycast(ray, out hit, 10000f, 1 << layerMask)
            && Input.GetMouseButtonUp(0) && hitLayer.transform.gameObject.layer == layerMask && layerMask != 1)
        {
            // Runs on a mouse release only when the clicked object is on layer layerMask and the
            // floor within 10 units below the player is on that same layer. With -1, 1 << -1 is
            // layer 31's mask and no layer equals -1, so this never fires in freedom.
            agent.SetDestination(hit.transform.position);

        }
        // 点击物体移动
        if (Physics.Raycast(ray, out hit, 10000f, layerMask) &&
            Input.GetMouseButtonUp(0) && layerMask == -1 && agent.CalculatePath(hit.transform.position, path) && path.status == NavMeshPathStatus.PathComplete)
        {
            // Free mode only: a release over any object makes it the destination, but only when
            // CalculatePath finds a complete path, so unreachable targets are ignored.
            agent.SetDestination(hit.transform.position);

        }

        // 玩家使用跳点跳转到平行位置
        if (agent.isOnOffMeshLink && sceneNum != "freedom" && time == 0)
        {
            // 判断玩家所处地点是否有足够容积
            if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.endPos) <= 5.1)
            {
                // Within 5.1 units of the link's end, the player is placed 5 units above its start
                // and the link is completed. The next block does the same in the other direction.
                player.transform.position = agent.currentOffMeshLinkData.startPos + new Vector3(0, 5, 0);
                agent.CompleteOffMeshLink();
                // Restarts the 50-frame cooldown so a jump cannot fire again on the following
                // frames.
                time = 50;

            }
            if (Vector3.Distance(player.transform.position, agent.currentOffMeshLinkData.startPos) <= 5.1)
            {
                player.transform.position = agent.currentOffMeshLinkData.endPos + new Vector3(0, 5, 0);
                agent.CompleteOffMeshLink();
                time = 50;

            }
        }

    }

    // 当前场景判定
    void Status()
    {
        // Yaw picks the view: [135,225) is front, [225,315) is left, [315,360) or [0,45) is back,
        // and [45,135) is right. Pitch from 60 up to 180 then overrides with top, so yaw 200 with
        // pitch 70 gives top.
        if (transform.eulerAngles.y < 225 && transform.eulerAngles.y >= 135)
        {
            sceneNum = "front";

        }
        if (transform.eulerAngles.y < 315 && transform.eulerAngles.y >= 225)
        {
            sceneNum = "left";

        }
        if ((transform.eulerAngles.y < 45 && transform.eulerAngles.y >= 0)
            || (transform.eulerAngles.y >= 315 && transform.eulerAngles.y < 360))
        {
            sceneNum = "back";

        }
        if (transform.eulerAngles.y < 135 && transform.eulerAngles.y >= 45)
        {
            sceneNum = "right";

        }
        if (transform.eulerAngles.x >= 60 && transform.eulerAngles.x < 180)
        {
            sceneNum = "top";

        }
    }
    // 激活和休眠场景道具
    void JumpPoint(int num)
    {
        // Walks only the direct children of jumpPoint. A value of 0 deactivates each child's
        // OffMeshLink and 1 activates it, children without one are skipped, and any other num
        // changes nothing.
        foreach (Transform point in jumpPoint.transform)
        {
            // 休眠
            if (num == 0 && point.GetComponent<OffMeshLink>() != null)
            {
                point.GetComponent<OffMeshLink>().activated = false;

            }
            // 激活
            if (num == 1 && point.GetComponent<OffMeshLink>() != null)
            {
                point.GetComponent<OffMeshLink>().activated = true;

            }
        }

    }
    // 镜头旋转
    void camerarotate()
    {
        // 检测鼠标的移动数值
        float rotationX = Input.GetAxis("Mouse X");
        // Negated, so vertical mouse movement pitches the rig opposite to the raw axis sign.
        float rotationY = -Input.GetAxis("Mouse Y");

        // 左键拖拽时镜头可以自由旋转
        if (Input.GetKey(KeyCode.Mouse0))
        {
            // 镜头环绕人物角色进行360度旋转
            transform.RotateAround(target.transform.position, Vector3.up, rotationX * 5);
            // While the left button is held, each frame yaws around world up and pitches around
            // the rig's own right axis, both about target, at 5 degrees per unit of mouse axis.
            transform.RotateAround(target.transform.position, transform.right, rotationY * 5);
        }


        else
        {
            // When the mouse is released and pitch is 75 or less, yaw is nudged by rotateSpeed
            // toward the nearest multiple of 90°, e.g. 100 moves down toward 90.
            if (transform.eulerAngles.x <= 75)
            {

                // Each band turns by rotateSpeed degrees per frame, not scaled by deltaTime.
                // Turning around Vector3.down lowers yaw and around Vector3.up raises it, so yaw
                // 30 falls toward 0 and yaw 330 rises toward 360.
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
    }
    // 镜头放缩
    void camerazoom()
    {

        // Each frame the wheel is turned steps the rig 0.5 units along its own forward axis,
        // toward or away from what it faces.
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            transform.Translate(Vector3.forward * 0.5f);
        }
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            transform.Translate(Vector3.forward * -0.5f);
        }
    }
    // 镜头检测
    void CameraLayer()
    {
        // 判断场景状态
        if (sceneNum == "freedom")
        {
            // Same culling rule that Update's switch applies: all layers in freedom, otherwise
            // only layer 8.
            playerCamera.GetComponent<Camera>().cullingMask = -1;
        }
        else
        {
            playerCamera.GetComponent<Camera>().cullingMask = 1 << 8;
        }
    }
    // 射线检测
    void CuttonRay()
    {
        // 阻碍物判定
        if (Physics.Linecast(transform.position, player.transform.position, out cuttonHit, -1) && cuttonHit.transform.gameObject.tag != "Player")
        {

            // Reached when the first thing on the line from the rig to the player is not tagged
            // Player, meaning something stands between them. It logs 1 and plays PlayerAnimation
            // on the player.
            print(1);
            playerAnimation.Play("PlayerAnimation");

        }

    }
}

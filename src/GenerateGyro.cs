/*
 * Builds a spinning piece's mesh as a stack of rings around the local Y axis, then trims it while
 * it turns. Start calls Create, which gives every ring the uniform Radius and clears the
 * per-height radius table. CreateGyroByInfo and CreateGyroByJson instead load that table, take the
 * score entry out as battleRatio, and let CreateByInfo give each layer its own radius. Both builds
 * lay out vertices the same way, join neighbouring rings with FillTriangles and close the ends
 * with Capping. Outside battle, Update spins the object and calls tryCut, which pulls vertices
 * inside the cut object's bounds toward the axis and drives CutGyroEvent's start and stop
 * broadcasts.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
public class GenerateGyro : MonoBehaviour {

    /// <summary>
    /// The getter reads the current cut object from the CutController singleton on every access,
    /// and tryCut fetches its Collider through it for each vertex it tests.
    /// </summary>
    public Transform Cut_body {
        get {
            return MMOSingleton<CutController>.Instance.CurrentCutObj.transform;
        }
        set { cut_body = value; }
    }

    public bool IsInBattle {
        get { return isInBattle; }
        set { isInBattle = value; }
    }

    /// <summary>
    /// 获取模式信息，给效果施加脚本用
    /// </summary>
    public Dictionary<float, float> GenerateInfo {
        // Returns the live table, not a copy, so callers see the radii that tryCut lowers, and
        // CreateByInfo reads whatever table a setter passes in.
        get {
            return layer_2_rad;
        }
        set {
            layer_2_rad = value;
        }
    }

    /// <summary>
    /// 获取陀螺的实际碰撞范围
    /// </summary>
    public float TrulyRadius {
        get {
            // _radius stays 0 until CreateByInfo finds a positive layer radius, so a uniform mesh
            // from Create reports Radius; Create does not reset _radius, so a value from an
            // earlier CreateByInfo outlasts it.
            if (_radius <= 0) {
                return Radius;
            }
            return _radius;
        }
        set {
            _radius = value;
        }
    }

    public float TotalHeight {
        get {
            // Full stack height, e.g. 50 layers × 0.04 = 2.0 local units; Capping places the top
            // cap at this height.
            return layer * Height;
        }
    }
    /// <summary>
    /// 获取陀螺的实际高度
    /// </summary>
    public float TrulyHeight {
        get {
            return trulyHeight;
        }
        set {
            trulyHeight = value;
        }
    }
    /// <summary>
    /// Each ring holds details + 1 vertices, with the first at angle 0 and the last at 2π, so the
    /// default 20 gives 21 per ring.
    /// </summary>
    public int details = 20;    // 细分度，切片次数, 底面呈现多边形of details边的形状
    /// <summary>
    /// The mesh has layer + 1 rings: layer 0 adds both the bottom and the top ring, and every later
    /// layer adds only its top ring.
    /// </summary>
    public int layer = 50;      // 底面到顶面的层数
    public float Height = 0.04f;    // 每层间距
    public float Radius = 0.5f; // 底面边距中心距离
    private bool iscreate = true;
    /// <summary>
    /// Update passes this to Transform.Rotate, which takes degrees, so the default turns 20 degrees
    /// per second.
    /// </summary>
    public int rotate_speed = 20;   //角度（弧度制）/秒

    private MeshFilter meshFilter;
    private MeshRenderer meshRenderer;
    private Mesh mesh;

    private List<Vector3> vertices;
    private List<Vector2> UV;    // 保存顶点的uv值
    private List<int> triangles;

    private float EachAngle;    // 每份旋转的角度数（弧度制）
    public List<Material> materials;
    private bool isCanCut = false;
    private Transform cut_body;

    private float _radius = 0;  // 实际半径（因为陀螺底面渐变）
    private float trulyHeight = 0;
    private bool isInBattle = false;

    private bool isChanged;
    private bool isCutting;

    // tool parameter
    private Dictionary<float, float> layer_2_rad = new Dictionary<float, float>();  // 每层的半径，用于外部编译数据

    // action parameter
    private bool isPassCenter = false;   // 碰撞 事件中心点标志
    private bool isPassCenterFlag = true;
    /// <summary>
    /// True while idle: CutGyroEvent sends the start broadcast only from this state and clears it,
    /// then sets it again when the stop broadcast goes out.
    /// </summary>
    private bool isTriggerGyroFlag = true; // 陀螺开始切割事件
    private bool isTriggerGyro = false; // 开始切割事件
    private float battleRatio = 1; // 战斗倍率
    /// <summary>
    /// Seconds without any hit before the stop broadcast is sent; triggerTimer counts toward it.
    /// </summary>
    private float triggerTime = 0.1f; // 自动重置战斗表现
    private float triggerTimer = 0;

    private float attack = 0;
    private float defence = 0;
    private float quality = 0;
    private float balance = 0;
    private float speed = 0;
    private float refinement = 0;

    // tool logic script
    void Awake() {
        meshFilter = GetComponent<MeshFilter>();
        meshRenderer = GetComponent<MeshRenderer>();
    }

    // Start is called before the first frame update
    void Start() {
        Create();
    }

    /// <summary>
    /// 根据编辑器定义创建外形
    /// </summary>
    /// <param name="path"></param>
    public void CreateGyroByInfo(string path) {
        string strJson = File.ReadAllText(path);
        // The table maps a layer height to a radius, plus one entry under SCORE_KEY that is read
        // into battleRatio.
        layer_2_rad = JsonUtility.FromJson<SerializationDictionary<float, float>>(strJson).ToDictionary();

        // If SCORE_KEY is absent, TryGetValue sets battleRatio to 0; the entry is removed so it is
        // not treated as a layer height.
        layer_2_rad.TryGetValue((float)Utility.GyroUtility.SCORE_KEY, out battleRatio);
        layer_2_rad.Remove((float)Utility.GyroUtility.SCORE_KEY);

        CreateByInfo();
    }
    /// <summary>
    /// 根据编辑器定义创建外形
    /// </summary>
    /// <param name="comJson"></param>
    public void CreateGyroByJson(string comJson) {
        // Same steps as CreateGyroByInfo, but the JSON text is passed in directly instead of being
        // read from a path.
        layer_2_rad = JsonUtility.FromJson<SerializationDictionary<float, float>>(comJson).ToDictionary();

        layer_2_rad.TryGetValue((float)Utility.GyroUtility.SCORE_KEY, out battleRatio);
        layer_2_rad.Remove((float)Utility.GyroUtility.SCORE_KEY);

        CreateByInfo();
    }

    /// <summary>
    /// 初始化（根据外部引进，数据为每层半径）
    /// </summary>
    public void CreateByInfo() {

        // An empty table leaves the current mesh, the vertex lists and _radius untouched.
        if (layer_2_rad.Count == 0) {
            return;
        }

        vertices = new List<Vector3>();
        triangles = new List<int>();
        UV = new List<Vector2>();
        _radius = 0;
        // Angle step in radians, e.g. 2π / 20 ≈ 0.314 for the default details.
        EachAngle = 2 * Mathf.PI / details;

        for (int i = 0; i < layer; i++) {
            // 获取圆半径
            float r = 0;
            float current_h = i * Height;
            // A height built as i * Height may differ by rounding from the stored key, so an exact
            // lookup is tried first and Mathf.Approximately after it; with no match r stays 0 and
            // that ring collapses onto the axis.
            if (layer_2_rad.ContainsKey(current_h)) {
                layer_2_rad.TryGetValue(current_h, out r);
            }
            else {
                foreach (KeyValuePair<float, float> kvp in layer_2_rad) {
                    if (Mathf.Approximately(kvp.Key, current_h)) {
                        current_h = kvp.Key;
                        r = kvp.Value;
                        break;
                    }
                }
            }

            // _radius is reset above, so it is the largest radius of this build.
            _radius = Mathf.Max(r, _radius);
            // Layer i's radius is used for its top ring at (i + 1) * Height, and for layer 0 also
            // for the bottom ring, so ring k above the base shows the radius stored for height (k
            // - 1) * Height.
            GenerateCylinder(i, r);
        }
        // 填充三角形
        FillTriangles();

        // 顶部和底部封口
        float up_r;
        // These are exact lookups only: a top key that is absent or differs by rounding from layer
        // * Height gives up_r 0, and the top cap shrinks to a point.
        layer_2_rad.TryGetValue(layer * Height, out up_r);
        float down_r;
        layer_2_rad.TryGetValue(0 * Height, out down_r);
        Capping(up_r, down_r);

        // 生成陀螺
        mesh = new Mesh();
        // Vertices are assigned before triangles because Unity rejects triangle indices beyond the
        // current vertex count.
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = UV.ToArray();

        // 重新设定bounds和法线，以使光照正常工作
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;

        transform.localScale = Vector3.one;
    }

    // 创建陀螺
    [ContextMenu("Create")]
    public void Create() {
        if (isInBattle) {
            return;
        }

        GenerateCylinder();
        iscreate = true;

        transform.localScale = Vector3.one;
        // Clearing the table lets tryCut refill it, adding Radius for each vertex height it meets.
        layer_2_rad.Clear();
    }

    /// <summary>
    /// 创建外形
    /// </summary>
    private void GenerateCylinder() {
        vertices = new List<Vector3>();
        triangles = new List<int>();
        UV = new List<Vector2>();
        // The uniform build uses Radius for every ring and for both caps, so every side vertex
        // sits at that distance from the axis.
        EachAngle = 2 * Mathf.PI / details;

        for (int i = 0; i < layer; i++) {
            GenerateCylinder(i, Radius);
        }
        // 填充三角形
        FillTriangles();

        // 顶部和底部封口
        Capping(Radius, Radius);

        // 生成陀螺
        mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.uv = UV.ToArray();

        // 重新设定bounds和法线，以使光照正常工作
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        meshFilter.mesh = mesh;
    }

    // 生成圆柱
    private void GenerateCylinder(int _layer ,float r = 0) {
        // Appends one layer's vertices and UVs but no triangles; FillTriangles depends on this
        // order: the bottom ring first (layer 0 only), then this layer's top ring.
        float current_r = r;
        // 创建临时的向量列表
        List<Vector3> vTemp = new List<Vector3>();
        List<Vector2> uTemp = new List<Vector2>();

        // 底面圆顶点
        if (_layer == 0) {
            // Stopping half a step past 2π keeps each ring at details + 1 points, 0 to 2π, wherever
            // the float steps land. FillTriangles assumes details + 1 points per ring.
            for (float i = 0; i < 2*Mathf.PI + EachAngle / 2; i += EachAngle) {
                Vector3 v;
                float h = _layer * Height;  // 高度
                if (i == 2 * Mathf.PI + EachAngle) {  // 此处有<2个拆分出的点， 原因是因为切片方法计算得到的下一个角度等于2Pai
                    v = new Vector3(current_r * Mathf.Sin(0), h, current_r * Mathf.Cos(0));  // 使用第一个点代替第2个点
                }
                else {
                    v = new Vector3(current_r * Mathf.Sin(i), h, current_r * Mathf.Cos(i));
                }
                vTemp.Add(v);

                // u is i / π * 2, running from 0 at angle 0 to 4 at 2π; v is the ring height
                // divided by the layer count, which is 0 for this ring.
                Vector2 u = new Vector2(i / Mathf.PI * 2, _layer * 1.0f / layer * 1.0f);  // 底面初始为纯黑
                uTemp.Add(u);
            }
        }

        // 顶面圆的顶点 使用一个新集合遍历
        for (float i = 0; i < 2 * Mathf.PI + EachAngle / 2; i += EachAngle) {
            Vector3 v;
            // The top ring of layer i sits at (i + 1) * Height, where layer i + 1 begins, so
            // neighbouring layers share one ring instead of duplicating it.
            float h = (_layer+1) * Height;  // 高度
            if (i == 2 * Mathf.PI + EachAngle) {  // 此处有<2个拆分出的点， 原因是因为切片方法计算得到的下一个角度等于2Pai
                v = new Vector3(current_r * Mathf.Sin(0), h, current_r * Mathf.Cos(0));  // 使用第一个点代替第2个点
            }
            else {
                v = new Vector3(current_r * Mathf.Sin(i), h, current_r * Mathf.Cos(i));
            }
            vTemp.Add(v);

            // v here is (_layer + 1) / layer, which reaches 1 at the top ring of the last layer.
            Vector2 u = new Vector2(i / Mathf.PI * 2, (_layer + 1) * 1.0f / layer * 1.0f);  // 顶面为纯白
            uTemp.Add(u);
        }
        // 将新的顶点全部填充给顶点集合
        vertices.AddRange(vTemp);

        // 将当前的UV全部填充给的集合
        UV.AddRange(uTemp);
    }

    // 填充圆柱之间的三角形
    private void FillTriangles() {
        // Ring k starts at vertex k * (details + 1). With details 20, layer 3 joins vertices 63–83
        // to 84–104 with two triangles per gap, giving layer × details × 2 triangles in all (2000
        // with the defaults).
        for (int i = 0; i < layer; i++) {
            // The last j + 1 is the ring's closing point at 2π, so no face reaches into the next ring.
            for (int j = 0; j < details; j++) {  // 一个面周长的每一个点，加上闭合时需要的点
                int curMarginIndex = (i) * (details + 1); // 当前层数的index起始
                int upMarginIndex = (i + 1) * (details + 1); // 反正顶面下 层数点排列

                // The quad a-b-c-d (lower j, lower j+1, upper j+1, upper j) is split into a-b-d
                // and b-c-d, both following the quad's own cycle, so the two halves face the same
                // way.
                triangles.Add(j + curMarginIndex);
                triangles.Add(j + 1 + curMarginIndex);
                triangles.Add(j + upMarginIndex);

                triangles.Add(j + 1 + curMarginIndex);
                triangles.Add(j + 1 + upMarginIndex);
                triangles.Add(j + upMarginIndex);
            }
        }
    }

    // 圆柱顶部封口
    // 给定不同的半径： 底面半径，顶面半径
    private void Capping(float up_r = 0, float down_r  = 0) {
        // The caps get new vertices rather than sharing the side rings, so they keep their own
        // disc UVs and their own normals; the cap radius comes only from the arguments.
        float up_current_r = up_r;
        float down_current_r = down_r;
        // 存放封口圆的顶点集合
        List<Vector3> TopCapping_v = new List<Vector3>();
        List<Vector3> DownCapping_v = new List<Vector3>();
        // 存放封口圆的UV值
        List<Vector2> TopCapping_u = new List<Vector2>();
        List<Vector2> DownCapping_u = new List<Vector2>();

        // Running up to 2π + EachAngle inclusive gives a cap ring roughly details + 2 points, one
        // more than a side ring, depending on where the float steps land.
        for (float i = 0; i <= 2 * Mathf.PI + EachAngle; i += EachAngle) {
            Vector3 topV = new Vector3(up_current_r * Mathf.Sin(i), layer * Height, up_current_r * Mathf.Cos(i));
            Vector3 downV = new Vector3(down_current_r * Mathf.Sin(i), 0, down_current_r * Mathf.Cos(i));
            TopCapping_v.Add(topV);
            DownCapping_v.Add(downV);
            // 将圆从XZ平面([-r,r],0,[-r,r])缩放到XY平面([0,1],[0,1])
            Vector2 topU = new Vector2(0.5f + Mathf.Sin(i) / 2, 0.5f + Mathf.Cos(i) / 2);
            Vector2 downU = new Vector2(0.5f + Mathf.Sin(i) / 2, 0.5f + Mathf.Cos(i) / 2);
            TopCapping_u.Add(topU);
            DownCapping_u.Add(downU);
        }

        /* 底部和顶部封口的顶点个数需要比侧面顶点个数多1（既圆心点），
         * 以实现两个三角形共用相同的两个顶点，一共用3个顶点
         */
        
        // 设置顶部封口圆面圆心位置坐标和UV值
        int StartIndex = vertices.Count;
        // StartIndex marks where the top cap ring begins, since cap vertices are appended after
        // every side vertex.
        Vector3 v_center = new Vector3(0, layer * Height, 0);
        vertices.AddRange(TopCapping_v);
        vertices.Add(v_center);
        UV.AddRange(TopCapping_u);
        UV.Add(new Vector2(0.5f, 0.5f));

        // IndexOf returns the first vertex at the centre position, so if an earlier vertex already
        // lies there (for instance a top ring of radius 0), that earlier index becomes the fan
        // centre.
        int center_index = vertices.IndexOf(v_center);  // 获取点的下标是为了方便确定新填充的数据生成三角面
        for (int j = StartIndex; j < vertices.Count - 1; j++) { // 这里最后一个下标点是圆心点，所以要拆除
            triangles.Add(j);
            triangles.Add(j + 1);
            triangles.Add(center_index);
        }

        // 设置底部封口圆面圆心位置坐标和UV值
        int StartIndex2 = vertices.Count;
        // The bottom centre is the origin, so an earlier vertex at (0, 0, 0), such as one from a
        // bottom ring of radius 0, is the one IndexOf finds.
        Vector3 v_center2 = new Vector3(0, 0, 0);
        vertices.AddRange(DownCapping_v);
        vertices.Add(v_center2);
        UV.AddRange(DownCapping_u);
        UV.Add(new Vector2(0.5f, 0.5f));

        int center_index2 = vertices.IndexOf(v_center2);  // 底部为了旋转，所以和顶部逆时针反了
        // Placing the centre second reverses each triangle's winding, so the bottom cap's faces
        // and normals point down while the top cap's point up.
        for (int j = StartIndex2; j < vertices.Count - 1; j++) {
            triangles.Add(j);
            triangles.Add(center_index2);
            triangles.Add(j + 1);
        }
    }

    [ContextMenu("details_info")]
    private void test() {
    }

    /// <summary>
    /// 打印每个三角形点间连接关系
    /// </summary>
    /// <returns></returns>
    IEnumerator print_vertices() {
        // Draws each triangle's edges in red, yellow and blue at five times the local mesh
        // coordinates, ignoring the object's transform, one edge every 0.2 s, and each line lasts
        // 50 s.
        for (int i = 0; i < meshFilter.mesh.triangles.Length; i += 3) {
            Debug.DrawLine(meshFilter.mesh.vertices[meshFilter.mesh.triangles[i]] * 5, meshFilter.mesh.vertices[meshFilter.mesh.triangles[i + 1]] * 5, Color.red, 50);
            yield return new WaitForSeconds(0.2f);
            Debug.DrawLine(meshFilter.mesh.vertices[meshFilter.mesh.triangles[i + 1]] * 5, meshFilter.mesh.vertices[meshFilter.mesh.triangles[i + 2]] * 5, Color.yellow, 50);
            yield return new WaitForSeconds(0.2f);
            Debug.DrawLine(meshFilter.mesh.vertices[meshFilter.mesh.triangles[i + 2]] * 5, meshFilter.mesh.vertices[meshFilter.mesh.triangles[i]] * 5, Color.blue, 50);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// 打印纹理点之间连接
    /// </summary>
    /// <returns></returns>
    IEnumerator PrintUV() {
        // Walks the triangles the same way as print_vertices but on UV coordinates, so the texture
        // layout appears near the world origin at five times its size.
        for (int i = 0; i < meshFilter.mesh.triangles.Length; i += 3) {
            Debug.DrawLine(meshFilter.mesh.uv[meshFilter.mesh.triangles[i]] * 5, meshFilter.mesh.uv[meshFilter.mesh.triangles[i + 1]] * 5, Color.red, 50);
            yield return new WaitForSeconds(0.2f);
            Debug.DrawLine(meshFilter.mesh.uv[meshFilter.mesh.triangles[i + 1]] * 5, meshFilter.mesh.uv[meshFilter.mesh.triangles[i + 2]] * 5, Color.yellow, 50);
            yield return new WaitForSeconds(0.2f);
            Debug.DrawLine(meshFilter.mesh.uv[meshFilter.mesh.triangles[i + 2]] * 5, meshFilter.mesh.uv[meshFilter.mesh.triangles[i]] * 5, Color.blue, 50);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// 打印法线
    /// </summary>
    /// <returns></returns>
    IEnumerator Print_Normals() {
        // Draws each vertex normal in world space, 0.3 units long, about one per frame, and each
        // ray is kept for 1000 s.
        for (int i = 0; i < meshFilter.mesh.vertices.Length; i++) {
            Debug.DrawRay(transform.TransformPoint(meshFilter.mesh.vertices[i]), transform.TransformDirection(meshFilter.mesh.normals[i] * 0.3f), Color.blue, 1000);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    /// <summary>
    /// 是否可响应切割事件
    /// </summary>
    /// <param name="isCan"></param>
    public void SetCanCut(bool isCan) {
        // tryCut returns at once while this is false.
        isCanCut = isCan;
    }

    // 切割 比1倍大的对立面， 比2倍大的间隔， 比3倍的对立面部分，几倍之后永久，切换切割平面
    private void tryCut() {
        if (!iscreate) {
            return;
        }
        // 状态不允许
        if (!isCanCut) {
            return;
        }
        Mesh mesh = meshFilter.mesh;
        // mesh.vertices returns a copy, so edits to vertexs take effect only through the
        // write-back below.
        Vector3[] vertexs = mesh.vertices;

        // These flags describe only this pass; CutGyroEvent reads them right after the loop.
        isChanged = false;
        isTriggerGyro = false;
        isPassCenter = false;

        for (int i = 0; i < vertexs.Length; i++) {
            Vector3 worldPoint = transform.TransformPoint(vertexs[i]);

            // 因为实际建模会超出碰撞范围，所以需要实际裁剪计算
            if (!layer_2_rad.ContainsKey(vertexs[i].y)) { // 陀螺中途停止重新创造后的层级创建
                // A height missing from the table, as after Create clears it, gets Radius, so the
                // comparison below starts from the full radius.
                layer_2_rad.Add(vertexs[i].y, Radius);
            }

            Vector3 center;
            Vector3 direction;
            Vector3 worldDir;
            // Only vertices inside the cut collider's world-space bounding box are touched; that
            // box is axis-aligned, so it can be larger than the collider itself.
            if (Cut_body.GetComponent<Collider>().bounds.Contains(worldPoint)) {
                // center is the point on this object's vertical axis at the vertex's world height;
                // the ray from it toward the vertex, capped at Radius, measures how far out the
                // first collider on that line lies.
                center = new Vector3(transform.position.x, 
                    worldPoint.y, 
                    transform.position.z);

                //方向
                direction = transform.TransformDirection(transform.InverseTransformPoint(vertexs[i]) 
                    - transform.InverseTransformPoint(new Vector3(0, vertexs[i].y, 0)));

                worldDir = worldPoint - center;
                RaycastHit info;

                
                bool result = Physics.Raycast(center, worldDir.normalized, out info, Radius);
                // When the axis point itself lies inside the bounds, the whole height is removed:
                // its radius becomes 0, and if the ray also hits, the clamp below keeps dirMag at
                // 0.
                if (Cut_body.GetComponent<Collider>().bounds.Contains(center)) {
                    layer_2_rad[vertexs[i].y] = 0;
                    vertexs[i] = new Vector3(0, vertexs[i].y, 0);
                    isChanged = true;
                    isPassCenter = true;
                }

                // 相交
                if (result) {
                    // dirMag is clamped to between 0 and the vertex's distance, and never above
                    // the recorded radius, so radii only shrink. With r 0.5, a hit at 0.3 moves
                    // the vertex to 0.3 and records 0.3; a later hit at 0.4 still leaves it at
                    // 0.3.
                    float dirMag = (info.point - center).magnitude;
                    dirMag = Mathf.Min(dirMag, worldDir.magnitude);
                    dirMag = Mathf.Max(dirMag, 0);
                    float r = 0;
                    layer_2_rad.TryGetValue(vertexs[i].y, out r);
                    if (dirMag >= r) {
                        dirMag = r;
                    }
                    else{
                        layer_2_rad[vertexs[i].y] = dirMag;
                    }
                    // The vertex is rebuilt in local space from the axis point at its own height
                    // plus direction scaled to dirMag, so its height never changes.
                    vertexs[i] = new Vector3(0, vertexs[i].y, 0) + direction.normalized * dirMag;
                    isChanged = true;
                    isTriggerGyro = true;
                }
            }
        }
        // 重设顶点
        if (isChanged) {
            // Bounds and normals are recomputed only after a change, since moving vertices alters
            // both.
            mesh.vertices = vertexs;
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            meshFilter.mesh = mesh;
        }

        // 中心后的碰撞事件
        CutGyroEvent();
    }
    // Update is called once per frame
    void Update() {
        // 自身转动
        if (!isInBattle) {
            // The piece spins and is tested for cuts each frame only outside battle; in battle
            // neither happens here.
            transform.Rotate(new Vector3(0, 1, 0), rotate_speed * Time.deltaTime);
            tryCut();
        }
    }

    /// <summary>
    /// 切割陀螺事件
    /// </summary>
    private void CutGyroEvent() {
        // The start broadcast goes out once per cutting run: only on a frame with a hit that did
        // not reach the axis, and only while the idle flag is set.
        if (isTriggerGyro && isTriggerGyroFlag && !isPassCenter) {
            isTriggerGyroFlag = false;
            EventCenter.Broadcast<bool>(EventCode.GYRO_IS_CUTTING, true);
        }
        // 发生碰撞时计时归零
        if (isTriggerGyro) {
            // Any hit restarts the quiet timer; reaching the axis also clears isTriggerGyro, so
            // the stop branch below can start counting in the same call.
            triggerTimer = 0;
            if (isPassCenter) {
                isTriggerGyro = false;
            }
        }
        // 到时间了，且可以切割了
        if (!isTriggerGyro && !isTriggerGyroFlag) {
            // With triggerTime 0.1 s at 60 frames per second, the stop broadcast goes out after
            // about six or seven frames without a hit, and the idle flag is then set again.
            triggerTimer += Time.deltaTime;

            if (triggerTimer > triggerTime) {
                triggerTimer = 0;
                isTriggerGyroFlag = true;
                isPassCenterFlag = false;
                EventCenter.Broadcast<bool>(EventCode.GYRO_IS_CUTTING, false);
            }
        }
    }
}

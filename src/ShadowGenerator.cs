/*
 * Draws shadows for registered objects. A second camera draws their "body" renderers with
 * per-object shadow materials into a temporary render texture. That texture is read by the
 * material of a generated mesh, one small quad per object shifted along a light direction, which
 * the main camera draws after opaque geometry. At most every 0.03 s, LateUpdate syncs the shadow
 * camera, picks the objects inside a z window, rebuilds the shadow command buffer on any change,
 * renders, and rebuilds the mesh. Registrations live in a static list shared by all instances.
 * Start must create the buffers and texture before LateUpdate; OnDisable and OnDestroy release
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

/// <summary>
/// 用渲染贴片的方式模拟怪物和玩家阴影(支持半透明阴影、支持渐变)
/// 1,场景中增加一个Quad做为阴影平面,场景中增加一个Camera用作阴影Camera
/// 2,阴影Camera设置正交投影,设置为：视窗0,0宽高1,1
/// 3,阴影Quad设置材质Shader：SolraVia/Effect/ShadowOrth_Blurv3
/// 4,将阴影Quad和阴影Camera都设置到ShadowGenerator.cs中
//  5,调整Quad阴影的xz缩放，修改光照方向的x,z缩放等比例即实现阴影跟随角色的方向
//  6.主相机下增加CommandBuffer,用于实时Blit主相机渲染的物体并Draw到阴影图片(ShadowQuad.ShadowOrth_Blurv3 shader已支持接收组合阴影图片)
/// </summary>
public class ShadowGenerator : MonoBehaviour {
    public static readonly string shadowGeneratorPath = "scenecommon/prefab/ShadowGenerator";
    /// <summary>
    /// 阴影平面相关材质等
    /// </summary>    
    [HideInInspector]
    public Camera shadowCamera;
    /// <summary>
    /// Set to Camera.main by CopyCamera only when shadowCamera is assigned. UpdateCamera copies
    /// from it, and OnEnable treats a non-null value as a sign that Start has already run.
    /// </summary>
    private Camera bindingCamera;
    [HideInInspector]
    public Material shadowMat;
    [HideInInspector]
    public Material blurMat;
    /// <summary>
    /// Lives on the shadow camera at AfterForwardOpaque. OnRenderChange fills it with one
    /// DrawRenderer per body renderer of each listed caster, drawn with that caster's shadow
    /// material into textureOrginal.
    /// </summary>
    private CommandBuffer shadowCommandBuffer;
    /// <summary>
    /// Lives on the main camera at AfterForwardOpaque and holds at most the single draw of
    /// shadowQuad. UpdateQuad clears it when no caster is listed and records the draw again when
    /// one appears.
    /// </summary>
    private CommandBuffer mainShadowCommandBuffer;
    [HideInInspector]
    public RenderTexture textureOrginal;
    [HideInInspector]
    public GameObject shadowQuadObj;
    [HideInInspector]
    public MeshRenderer shadowQuad;
    // 阴影模型数据
    [HideInInspector]
    public MeshFilter shadowMesh;
    /// <summary>
    /// UpdateQuad gives each caster's quad x and z sides of this length, mirrored when the main
    /// camera faces toward negative z.
    /// </summary>
    public float quadHalfWidth = 1f;
    /// <summary>
    /// CopyCamera passes this times 0.001 to the blur material as _Distance, so 50 becomes 0.05; a
    /// later change needs CopyCamera to run again.
    /// </summary>
    public float distance = 50f;
    private Vector3[] shadowVertexs;
    private int[] shadowIndices;

    /// <summary>
    /// One caster: the registered object, its direct child named "body" and that child's
    /// shadow-casting renderers, its own copy of shadowMat, and the _Opacity last read from its
    /// first renderer (1 for a new entry).
    /// </summary>
    private class RenderObject {
        public GameObject obj;
        public GameObject body;
        public Renderer[] bodyRenderer;
        public Material mat;
        public float alpha = 1f;
    };

    // 固定渲染动态增删的对象
    public static LinkedList<GameObject> renderObject = new LinkedList<GameObject>();
    /// <summary>
    /// Start appends these to the shared list without a duplicate check. Clear empties that list,
    /// and a later re-enable appends them again.
    /// </summary>
    public List<GameObject> DefaultRenderObj = new List<GameObject>();

    // 阴影二次处理时用到的参数
    private int noShadowLayer;

    /// <summary>
    /// Accepted range, as (min, max) with both ends inclusive, of an object's z minus the quad's z;
    /// see IsVisibleDis.
    /// </summary>
    public Vector2 maxRenderVerticalRange = new Vector2(-5, 15);
    /// <summary>
    /// Pool of entries taken out of RenderList. GenerateRenderObj reuses them first, keeping their
    /// materials, and Clear destroys those materials.
    /// </summary>
    private LinkedList<RenderObject> RenderCacheList = new LinkedList<RenderObject>();
    /// <summary>
    /// Casters drawn this cycle, in draw order; UpdateQuad gives each entry one quad slot in the
    /// same order.
    /// </summary>
    private LinkedList<RenderObject> RenderList = new LinkedList<RenderObject>();
    /// <summary>
    /// Where UpdateCamera placed the quad. IsVisibleDis and the gizmo measure from it, and it stays
    /// at zero while no shadowQuadObj is set.
    /// </summary>
    private Vector3 shadowQuadPosition = new Vector3();

    /// <summary>
    /// Black tint whose alpha OnRenderChange overwrites with each caster's alpha before assigning
    /// it to that caster's material.
    /// </summary>
    private Color shadowColor = Color.black;
    private float renderTime = 0.0f;

    /// <summary>
    /// Feeds both the light direction in CalculateLightScale and the shadow materials'
    /// _DirectionScaleX; a larger value means a longer shift per unit of height.
    /// </summary>
    [Range(0, 80)]
    public float ShadowDirectionScaleX = 15f;
    [Range(0, 80)]
    public float ShadowDirectionScaleZ = 30f;
    [Range(0, 3)]
    public float ShadowStrength = 1f;

    private float lightscalez = 1f;
    private float lightscalex = 1f;
    /// <summary>
    /// Horizontal shift of a shadow per unit of the caster's height, set by CalculateLightScale;
    /// the initial (1, 1, 1) holds until that first finds a main camera.
    /// </summary>
    private Vector3 lightOffset = Vector3.one;

    /// <summary>
    /// 根据光照方向计算尺寸
    /// </summary>
    private void CalculateLightScale() {
        if (Camera.main != null) {
            // The y component is fixed at -30 and normalizing cancels out of the ratios, so
            // lightscalex = -ShadowDirectionScaleX / 30 and lightscalez = -ShadowDirectionScaleZ /
            // 30. With the defaults 15 and 30 the direction is (1/3, -2/3, 2/3), a = 2/3, and the
            // scales are -0.5 and -1.
            var dir = new Vector3(this.ShadowDirectionScaleX, -30f, this.ShadowDirectionScaleZ).normalized;

            var a = Vector3.Dot(dir, Vector3.down);
            var b = Vector3.Dot(dir, Vector3.back);
            var c = Vector3.Dot(dir, Vector3.left);

            if (!Mathf.Approximately(a, 0f)) {
                // Mathf.Sign returns 1 for zero, so only a main camera facing negative z flips the
                // offset. With the defaults this gives (-0.5, 0, -1) facing +z and (0.5, 0, 1)
                // facing -z.
                var d = Mathf.Sign(Camera.main.transform.forward.z);

                lightscalez = b / a;
                lightscalex = c / a;
                lightOffset.x = lightscalex * d;
                lightOffset.y = 0f;
                lightOffset.z = lightscalez * d;
            }
        }
    }

    /// <summary>
    /// 添加渲染对象
    /// </summary>
    public static void AddRenderObject(GameObject obj) {
        // Linear search on the shared list, so this method registers each object at most once.
        if (!ShadowGenerator.renderObject.Contains(obj)) {
            ShadowGenerator.renderObject.AddLast(obj);
        }
    }

    /// <summary>
    /// 删除渲染对象
    /// </summary>
    public static void RemoveRenderObject(GameObject obj) {
        // Only unregisters; the entry leaves RenderList, and its material goes back to the pool,
        // on the next DecideRenderList pass.
        ShadowGenerator.renderObject.Remove(obj);
    }

    /// <summary>
    /// 根据阴影对象的位置计算quad的位置
    /// </summary>
    private void UpdateQuad() {
        if (shadowQuad != null && shadowMesh != null) {
            // With no casters the quad is hidden and its draw is removed from the main buffer. The
            // first caster afterwards records the draw again, so the buffer holds one copy while
            // the quad is shown.
            if (RenderList.Count == 0) {
                if (shadowQuad.enabled) {
                    shadowQuad.enabled = false;
                    mainShadowCommandBuffer.Clear();
                }
                return;
            } else {
                if (!shadowQuad.enabled) {
                    mainShadowCommandBuffer.DrawRenderer(shadowQuad, shadowQuad.material);
                    shadowQuad.enabled = true;
                }
            }

            // 重新初始化
            if (shadowVertexs != null && shadowVertexs.Length != RenderList.Count * 4) {
                shadowVertexs = null;
                shadowIndices = null;
            }

            var node = RenderList.First;
            int nodeIndex = 0;
            // The arrays hold 4 vertices and 6 indices per RenderList entry and are rebuilt only
            // when the count changes; 3 casters give 12 vertices and 18 indices.
            if (shadowVertexs == null) {
                shadowVertexs = new Vector3[RenderList.Count * 4];
            }
            if (shadowIndices == null) {
                shadowIndices = new int[RenderList.Count * 6];
            }

            while (node != null) {
                var next = node.Next;
                var obj = node.Value.body;
                // A destroyed body keeps its slot, collapsed to one point so it draws nothing, for as
                // long as its caster stays listed.
                if (obj == null) {
                    // 数组也为空时 跳过 由于OnRenderChange已经发生调用
                    shadowVertexs[nodeIndex * 4 + 3] = shadowVertexs[nodeIndex * 4 + 2] = shadowVertexs[nodeIndex * 4 + 1] = shadowVertexs[nodeIndex * 4] = Vector3.zero;
                    ++nodeIndex;
                    node = next;
                    continue;
                }

                // Offset from the quad, plus lightOffset times the caster's height. A caster 2
                // units up with lightOffset (-0.5, 0, -1) is shifted by (-1, 0, -2).
                var position = obj.transform.position - shadowQuad.transform.position + lightOffset * obj.transform.position.y;

                shadowVertexs[nodeIndex * 4 + 3] = shadowVertexs[nodeIndex * 4 + 2] = shadowVertexs[nodeIndex * 4 + 1] = shadowVertexs[nodeIndex * 4] = position;

                var camForward = Camera.main.transform.forward;
                // Read from the main camera's facing on each pass, so a camera looking toward
                // negative z mirrors the quad's corners.
                var scale = Mathf.Sign(camForward.z) * quadHalfWidth;

                // With scale 1 and the caster at p, the corners are p + (0.33, 0, 0.1), p +
                // (-0.67, 0, 0.1), p + (0.33, 0, -0.9) and p + (-0.67, 0, -0.9). That is a 1 × 1
                // square at y = 0, centred on p + (-0.17, 0, -0.4).
                shadowVertexs[nodeIndex * 4].x += scale * 0.33f; shadowVertexs[nodeIndex * 4].y = 0; shadowVertexs[nodeIndex * 4].z += scale * 0.1f;
                shadowVertexs[nodeIndex * 4 + 1].x -= scale * 0.67f;
                shadowVertexs[nodeIndex * 4 + 1].y = 0;
                shadowVertexs[nodeIndex * 4 + 1].z += scale * 0.1f;
                shadowVertexs[nodeIndex * 4 + 2].x += scale * 0.33f;
                shadowVertexs[nodeIndex * 4 + 2].y = 0;
                shadowVertexs[nodeIndex * 4 + 2].z -= scale * 0.9f;
                shadowVertexs[nodeIndex * 4 + 3].x -= scale * 0.67f;
                shadowVertexs[nodeIndex * 4 + 3].y = 0;
                shadowVertexs[nodeIndex * 4 + 3].z -= scale * 0.9f;

                // Two triangles per slot, (1, 0, 2) and (1, 2, 3), offset by 4 per slot; slot 2
                // uses vertices 8 to 11.
                shadowIndices[nodeIndex * 6] = 1 + nodeIndex * 4;
                shadowIndices[nodeIndex * 6 + 1] = 0 + nodeIndex * 4;
                shadowIndices[nodeIndex * 6 + 2] = 2 + nodeIndex * 4;
                shadowIndices[nodeIndex * 6 + 3] = 1 + nodeIndex * 4;
                shadowIndices[nodeIndex * 6 + 4] = 2 + nodeIndex * 4;
                shadowIndices[nodeIndex * 6 + 5] = 3 + nodeIndex * 4;
                ++nodeIndex;
                node = next;
            }
            // Clearing first lets the new vertex array be shorter than the old one without the old
            // triangles pointing at missing vertices.
            shadowMesh.mesh.Clear();
            shadowMesh.mesh.vertices = shadowVertexs;
            shadowMesh.mesh.triangles = shadowIndices;
        }
    }

    /// <summary>
    /// 清空阴影对象数组和渲染图片
    /// </summary>
    private void Clear() {
        // Undoes CopyCamera and drops every entry. Because renderObject is static, this also drops
        // registrations made for any other instance.
        if (shadowCamera != null) {
            shadowCamera.RemoveAllCommandBuffers();
            shadowCamera.targetTexture = null;
        }

        if (textureOrginal != null) {
            // The texture came from GetTemporary, so it is returned to the pool, which may hand it
            // out again.
            RenderTexture.ReleaseTemporary(textureOrginal);
            textureOrginal = null;
        }

        if (shadowCommandBuffer != null) {
            shadowCommandBuffer.Release();
            shadowCommandBuffer = null;
        }

        if (Camera.main != null && mainShadowCommandBuffer != null) {
            // Removes only this class's buffer from the main camera.
            Camera.main.RemoveCommandBuffer(CameraEvent.AfterForwardOpaque, mainShadowCommandBuffer);
        }

        if (mainShadowCommandBuffer != null) {
            mainShadowCommandBuffer.Release();
            mainShadowCommandBuffer = null;
        }

        {
            var node = RenderList.First;
            while (node != null) {
                var next = node.Next;
                // Each entry owns the material copy made in GenerateRenderObj, so active and
                // pooled entries both destroy theirs here.
                UnityEngine.Object.DestroyImmediate(node.Value.mat);
                node = next;
            }
            RenderList.Clear();
        }
        {
            var node = RenderCacheList.First;
            while (node != null) {
                var next = node.Next;
                UnityEngine.Object.DestroyImmediate(node.Value.mat);
                node = next;
            }
            RenderCacheList.Clear();
        }

        ShadowGenerator.renderObject.Clear();
    }

    /// <summary>
    /// 将当前的摄像机实例化并用于渲染阴影
    /// </summary>
    private void CopyCamera() {
        // Sized to the screen with the width capped at 1280 and the height keeping the aspect
        // ratio: 1920 × 1080 gives 1280 × 720, while 1024 × 768 is used as is. The texture is made
        // once and kept until Clear.
        if (textureOrginal == null) {
            int width = Screen.width * 4 / 4;
            int height = Screen.height * 4 / 4;
            if (width > 1280) {
                width = 1280;
                height = (1280 * Screen.height) / Screen.width;
            }

            textureOrginal = RenderTexture.GetTemporary(width, height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, 1);
            textureOrginal.name = "ShadowOriginal";
        }

        if (shadowQuad != null) {
            // The same texture is bound as both inputs of the quad's material. The quad's alpha
            // takes ShadowStrength as it is at this call.
            shadowQuad.material.SetTexture("_MainTex", textureOrginal);
            shadowQuad.material.SetTexture("_BlurTex", textureOrginal);
            shadowQuad.material.SetFloat("_AlphaStrength", this.ShadowStrength);
        }

        if (shadowMat != null) {
            // These base values apply to shadowMat; each caster's copy gets its own values in
            // GenerateRenderObj.
            shadowMat.SetFloat("_DirectionScaleX", ShadowDirectionScaleX);
            shadowMat.SetFloat("_DirectionScaleZ", ShadowDirectionScaleZ);
        }

        if (blurMat != null) {
            blurMat.SetFloat("_Distance", distance * 0.001f);
        }

        if (shadowCamera != null) {
            bindingCamera = Camera.main;
            if (shadowCommandBuffer == null) {
                shadowCommandBuffer = new CommandBuffer();
                shadowCommandBuffer.name = "ShadowGenerator";
                // Added once; OnRenderChange later clears and refills it rather than replacing it.
                shadowCamera.AddCommandBuffer(CameraEvent.AfterForwardOpaque, shadowCommandBuffer);
            }
        }

        if (mainShadowCommandBuffer == null) {
            mainShadowCommandBuffer = new CommandBuffer();
            mainShadowCommandBuffer.name = "MainShadow";
            // Requires shadowQuad and Camera.main to be non-null, otherwise this throws. The quad
            // is drawn through the command buffer after opaques, and shown with it, as UpdateQuad
            // expects.
            mainShadowCommandBuffer.DrawRenderer(shadowQuad, shadowQuad.material);
            shadowQuad.enabled = true;
            Camera.main.AddCommandBuffer(CameraEvent.AfterForwardOpaque, mainShadowCommandBuffer);
        }
    }

    /// <summary>
    /// 设置渲染目标Image的高宽，同事计算quad的uv值
    /// </summary>
    private void UpdateCamera() {
        // Needs CopyCamera to have set bindingCamera; otherwise nothing is synced and the shadow
        // camera keeps its last state.
        if (shadowCamera != null && bindingCamera != null) {
            shadowCamera.transform.position = bindingCamera.transform.position;

            if (shadowQuadObj != null) {
                shadowQuadPosition = shadowCamera.transform.position;

                // The quad goes where the camera's forward ray meets y = 0, at distance height /
                // (forward · down), and the 0.001 keeps a level camera from dividing by zero. A
                // camera 10 units up, pitched 45° down, gives about 14.1 units along forward.
                float len = Vector3.Dot(shadowCamera.transform.forward, Vector3.down) + 0.001f;
                shadowQuadPosition = shadowCamera.transform.position + shadowCamera.transform.forward * (shadowCamera.transform.position.y / len);
                shadowQuadObj.transform.position = shadowQuadPosition;
            }

            // CopyFrom overwrites the camera's settings, so the shadow camera's own culling mask,
            // clear flags and background are saved here and put back.
            int mask = shadowCamera.cullingMask;
            CameraClearFlags clearFlg = shadowCamera.clearFlags;
            Color bgColor = shadowCamera.backgroundColor;
            shadowCamera.CopyFrom(bindingCamera);
            shadowCamera.cullingMask = mask;
            shadowCamera.clearFlags = clearFlg;
            shadowCamera.backgroundColor = bgColor;
            // Set after the copy so the main camera's HDR, MSAA, dynamic resolution and occlusion
            // settings do not carry over to the shadow pass.
            shadowCamera.allowDynamicResolution = false;
            shadowCamera.allowHDR = false;
            shadowCamera.allowMSAA = false;
            shadowCamera.useOcclusionCulling = false;
            shadowCamera.depth = 10;

            // Set after CopyFrom, which would otherwise carry over the main camera's target.
            shadowCamera.targetTexture = textureOrginal;

            shadowCamera.transform.localRotation = bindingCamera.transform.localRotation;
            shadowCamera.nearClipPlane = bindingCamera.nearClipPlane;
            shadowCamera.orthographic = bindingCamera.orthographic;
            shadowCamera.orthographicSize = bindingCamera.orthographicSize;
        }
    }

    private bool IsVisibleDis(GameObject obj) {
        if (obj == null) {
            return false;
        }

        // 加入z轴判断位置
        float offset = obj.transform.position.z - shadowQuadPosition.z;
        // Inclusive z window around the quad: with the defaults (-5, 15) and the quad at z = 10,
        // objects from z = 5 to 25 qualify. x and height are not checked.
        if (offset >= maxRenderVerticalRange.x && offset <= maxRenderVerticalRange.y) {
            // 镜头范围之内的都可以参与渲染
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reads _Opacity from the first renderer only. It returns 0 when there are no renderers, the
    /// first is destroyed or the property is missing.
    /// </summary>
    private float GetAlpha(Renderer[] renderers) {
        if (renderers != null && renderers.Length > 0 && renderers[0] != null && renderers[0].sharedMaterial.HasProperty("_Opacity")) {
            return renderers[0].sharedMaterial.GetFloat("_Opacity");
        }
        return 0;
    }

    /// <summary>
    /// 由于渲染方式是在一张rt上使用指令集渲染，因此，当渲染的对象发生变更后需要清空之前的指令重新赋值
    /// </summary>
    private void OnRenderChange() {
        // Rebuilds the whole shadow buffer from RenderList, so draw order follows list order;
        // entries whose body is gone are left out.
        if (shadowCommandBuffer != null && shadowMat != null) {
            shadowCommandBuffer.Clear();
            var node = RenderList.First;
            while (node != null) {
                var next = node.Next;
                GameObject obj = node.Value.body;
                if (obj == null) {
                    node = next;
                    continue;
                }

                // Every kept renderer of the caster is drawn with that caster's single material,
                // so they all share its alpha.
                for (int i = 0; i < node.Value.bodyRenderer.Length; i++) {
                    Renderer render = node.Value.bodyRenderer[i];
                    shadowColor.a = node.Value.alpha;
                    node.Value.mat.color = shadowColor;
                    shadowCommandBuffer.DrawRenderer(render, node.Value.mat);
                }

                node = next;
            }
        }
    }

    /// <summary>
    /// Linear search of RenderList by the registered object, not by its body.
    /// </summary>
    private bool Contains(GameObject obj) {
            var node = RenderList.First;
            while (node != null) {
                var next = node.Next;
                if (obj.Equals(node.Value.obj)) {
                    return true;
                }
                node = next;
            }
            return false;
        }

    /// <summary>
    /// 动态生成材质球
    /// </summary>
    private RenderObject GenerateRenderObj(GameObject obj) {
        RenderObject ret = null;
        // Reuses a pooled entry when one exists. A reused entry keeps its material and last alpha,
        // while a new one copies shadowMat and starts at alpha 1.
        if (RenderCacheList.Count == 0) {
            ret = new RenderObject();
            ret.obj = obj;
            ret.mat = new Material(shadowMat);
            ret.mat.name = "ShadowMat";
        } else {
            var node = RenderCacheList.First;
            RenderCacheList.RemoveFirst();
            node.Value.obj = obj;
            ret = node.Value;
        }

        float dirScaleX = 1;
        float dirScaleZ = 1;
        // Only a direct child named "body" is searched. Without one, the body and renderer fields
        // are emptied, also on a reused object.
        var body = ret.obj.transform.Find("body");
        if (body != null) {
            ret.body = body.gameObject;
            // Only active renderers under the body are collected. bodyTmpRenderList is scratch
            // space shared between calls and copied out with ToArray.
            var renderList = body.GetComponentsInChildren<Renderer>(false);
            bodyTmpRenderList.Clear();
            for (int i = 0; i < renderList.Length; ++i) {
                Renderer render = renderList[i];
                // Renderers on the NoShadow layer cast no shadow and supply no direction scale.
                if (render.gameObject.layer != noShadowLayer) {
                    bodyTmpRenderList.Add(render);
                    // When several renderers define the property, the last one found wins; without
                    // any, the factor stays 1.
                    if (render.sharedMaterial.HasProperty("_DirectionScaleX")) {
                        dirScaleX = render.sharedMaterial.GetFloat("_DirectionScaleX");
                    }
                    if (render.sharedMaterial.HasProperty("_DirectionScaleZ")) {
                        dirScaleZ = render.sharedMaterial.GetFloat("_DirectionScaleZ");
                    }
                }
            }
            ret.bodyRenderer = bodyTmpRenderList.ToArray();
        } else {
            ret.body = null;
            ret.bodyRenderer = null;
        }
        // The caster's scale is the component's value times the body material's factor, so 15 with
        // a factor of 2 gives 30.
        ret.mat.SetFloat("_DirectionScaleX", ShadowDirectionScaleX * dirScaleX);
        ret.mat.SetFloat("_DirectionScaleZ", ShadowDirectionScaleZ * dirScaleZ);
        return ret;
    }

    /// <summary>
    /// 当renderObject中存在本次需要渲染的对象，并且不存在RenderList中时代表产生了对象变更，RenderList中有而renderObject中不存在的需要清除
    /// 对象删除，增加，alpha发生变化时都需要重新组织渲染指令
    /// renderObject更改比较低频
    /// </summary> 
    private void DecideRenderList() {//该死的列表不好指定删除
        // Runs in four steps: drop entries that left the z window or were unregistered, add newly
        // eligible objects, reread alphas, and move opaque entries forward when any alpha changed.
        // The shadow buffer is rebuilt only if something changed.
        bool isRenderChange = false;
        var node = RenderList.First;
        while (node != null) {
            var next = node.Next;
            if (!IsVisibleDis(node.Value.obj) || !ShadowGenerator.renderObject.Contains(node.Value.obj)) {
                // The node itself moves into the pool; next was saved first because Remove
                // detaches it.
                RenderList.Remove(node);
                RenderCacheList.AddLast(node);
                isRenderChange = true;
            }
            node = next;
        }

        // 当怪物有多贴图时优先处理掉alpha为1.f的
        {
            var node1 = ShadowGenerator.renderObject.First;
            while (node1 != null) {
                var next = node1.Next;
                GameObject obj = node1.Value;
                // A destroyed object fails IsVisibleDis, so it is not added.
                if (IsVisibleDis(obj) && !Contains(obj)) {
                    RenderList.AddLast(GenerateRenderObj(obj));
                    isRenderChange = true;
                }
                node1 = next;
            }
        }

        // 实时检查alpha的变化，不重新赋值的话会在最开始的渲染一瞬间闪烁一下,同时确保顺序alpha为1.f优先
        // alpha也是低频率变化
        node = RenderList.First;
        bool mustSort = false;
        while (node != null) {
            var next = node.Next;
            // Exact float comparison, so any change of _Opacity, however small, triggers a rebuild
            // and a reorder. A body without renderers reads 0.
            float alpha = GetAlpha(node.Value.bodyRenderer);
            if (!alpha.Equals(node.Value.alpha)) {
                node.Value.alpha = alpha;
                isRenderChange = true;
                mustSort = true;
            }
            node = next;
        }

        // 不满足透明度排序
        if (mustSort) {
            // Each opaque node is moved to the front in turn, which reverses their relative order:
            // [A 1, B 0.5, C 1] becomes [C, A, B]. The other entries keep their order behind them.
            var node1 = RenderList.First;
            while (node1 != null) {
                var next = node1.Next;
                if (Mathf.Approximately(1f, node1.Value.alpha)) {
                    RenderList.Remove(node1);
                    RenderList.AddFirst(node1.Value);
                }
                node1 = next;
            }
        }

        if (isRenderChange) {
            OnRenderChange();
        }
    }

    private void Start() {
        // NameToLayer returns -1 when the layer is not defined, and no renderer's layer equals -1,
        // so then nothing is excluded.
        this.noShadowLayer = LayerMask.NameToLayer("NoShadow");

        CopyCamera();

        if (DefaultRenderObj.Count > 0) {
            for (int i = 0; i < DefaultRenderObj.Count; ++i) {
                ShadowGenerator.renderObject.AddLast(DefaultRenderObj[i]);
            }
        }
    }

    private void LateUpdate() {
        // The work runs at most about 33 times per second of real time, regardless of
        // Time.timeScale; between passes the last texture and mesh stay on screen.
        if (Time.realtimeSinceStartup - this.renderTime >= 0.03f) {
            this.renderTime = Time.realtimeSinceStartup;
            // UpdateCamera moves the quad position that DecideRenderList's z window uses. The
            // buffer is then rebuilt before Render, so the texture matches the list that
            // UpdateQuad lays out.
            UpdateCamera();
            DecideRenderList();

            if (shadowCamera != null) {
                shadowCamera.Render();
            }

            // Computed before UpdateQuad so this pass's quads use the current light direction and
            // camera facing.
            CalculateLightScale();
            UpdateQuad();
        }
    }

    private void OnEnable() {
        // The binding camera is captured by Start, so this sets up again what OnDisable cleared.
        if (bindingCamera != null) {
            Start();
        }
    }

    private void OnDisable() {
        Clear();
    }

    private void OnDestroy() {
        Clear();
    }

    private List<Renderer> bodyTmpRenderList = new List<Renderer>();

    /// <summary>
    /// Red wire box centred on the quad position, with x and z sides equal to the range span: 20
    /// with the defaults.
    /// </summary>
    private void OnDrawGizmos() {
        Gizmos.color = new Color(1, 0, 0, 1.0f);
        Gizmos.DrawWireCube(shadowQuadPosition, new Vector3(maxRenderVerticalRange.y - maxRenderVerticalRange.x, 1, maxRenderVerticalRange.y - maxRenderVerticalRange.x));
    }
}

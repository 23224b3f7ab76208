/*
 * Builds and switches two grids of double-sided tile pieces, each piece showing one cell of a
 * shared texture. Awake registers the singleton and primes the four tile materials with masks,
 * second-texture offsets and a cols-by-rows tiling. Start keeps both pattern containers alive
 * across scene loads. ChangePattern picks a pattern from the game's menu state, and Change shows
 * that container, retunes the materials and rebuilds SequinsController's object list from its
 * children. BuildPiecesTwoSide and BuildPiecesTwoSideQuiz create the pieces as a straight grid
 * plus a second grid shifted by half a piece, and CreateMesh gives each quad its texture cell.
 */
using UnityEngine;

public class Segmenting : MonoBehaviour
{

    /// <summary>
    /// Singleton set by the first Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static Segmenting I;
    public Texture2D tex, tex2;
    /// <summary>
    /// mat1 and mat3 dress the unshifted grid, and mat2 and mat4 the shifted one. mat1 and mat2 go
    /// on child 1 of each piece, mat3 and mat4 on child 0, which is why SetTexture and SetMask
    /// handle them in those pairs. mat5 only receives the shadow texture.
    /// </summary>
    public Material mat1, mat2, mat3, mat4, mat5;
    /// <summary>
    /// rows is derived as cols * aspect, rounded, except in the mini pattern, which fixes it at 20.
    /// </summary>
    public int cols, rows;
    public float aspect, sizeAspect;
    /// <summary>
    /// scale is both each piece's uniform size and the step between neighbouring pieces.
    /// </summary>
    public float scale, scaleMini;
    public int side;
    public GameObject eventBg;
    public Camera cam;
    public Transform spawnPoint;
    /// <summary>
    /// World z given to every spawned piece, replacing the depth of the start point.
    /// </summary>
    public float z;

    [Header("Patterns")]
    public GameObject def;
    public GameObject mini;
    public Pattern pattern;
    /// <summary>
    /// Last pattern applied by Change; Update compares it with pattern to pick up changes made
    /// directly on the field.
    /// </summary>
    Pattern patternBuf;
    public int pat;
    public enum Pattern
    {
        def,
        mini
    }

    [Header("Quiz")]
    public Transform leftBottomPoint;
    public Transform rightTopPoint;

    public GameObject prefab;
    private float quizOffsetX = 0.025f;
    private float quizOffsetY = 0.02f;
    /// <summary>
    /// Second-texture offset for mat2 and mat4 in the def layout.
    /// </summary>
    private float offsetX = 0.025f;
    private float offsetY = 0.02f;
    private float buf = 20;

    [Space(20)]
    public Texture2D mask;
    public Texture2D mask1;
    public Texture2D shadow;

    [Space(20)]
    public bool create = false;
    public SequinsController sc;
    public Game gameScr;



    void Awake()
    {
        if(I != null)
        {
            // A second instance removes itself, so the materials are configured only once.
            Destroy(gameObject);
        }
        else
        {
            I = this;

            SetMask(mask, mask1, shadow);

            // The shifted grid's materials get a small second-texture offset; the unshifted ones
            // get none.
            mat1.SetTextureOffset("_SecondTex", new Vector2(0.00f, 0.00f));
            mat3.SetTextureOffset("_SecondTex", new Vector2(0.00f, 0.00f));

            mat2.SetTextureOffset("_SecondTex", new Vector2(offsetX, offsetY));
            mat4.SetTextureOffset("_SecondTex", new Vector2(offsetX, offsetY));

            // With cols 20 and aspect 1.5, the tiling becomes 20 by 30.
            mat1.mainTextureScale = new Vector2(cols, Mathf.RoundToInt(cols * aspect));
            mat2.mainTextureScale = new Vector2(cols, Mathf.RoundToInt(cols * aspect));
            mat3.mainTextureScale = new Vector2(cols, Mathf.RoundToInt(cols * aspect));
            mat4.mainTextureScale = new Vector2(cols, Mathf.RoundToInt(cols * aspect));
        }
    }

    void Start()
    {
        // Keeps both pattern containers and the object named "3D" across scene loads.
        DontDestroyOnLoad(def);
        DontDestroyOnLoad(mini);
        DontDestroyOnLoad(GameObject.Find("3D"));
    }


    public void ChangePattern()
    {
        // Main hides both containers without touching the materials or SequinsController.
        if (Game.I.menuState == Game.MenuState.Main)
        {
            def.SetActive(false);
            mini.SetActive(false);
        }
        else if(Game.I.menuState == Game.MenuState.Game || Game.I.menuState == Game.MenuState.Make || Game.I.menuState == Game.MenuState.Photo || Game.I.menuState == Game.MenuState.Painter || Game.I.menuState == Game.MenuState.Quiz || Game.I.menuState == Game.MenuState.MaskSelect)
        {
            pattern = Pattern.def;
            Change();
        }
        else
        {
            // Any menu state not listed above falls back to the mini pattern.
            pattern = Pattern.mini;
            Change();
        }
    }

    public void Change()
    {
        switch (pattern)
        {
            case (Pattern.def):
                // Recording the applied pattern stops Update from calling Change again on the next
                // frame.
                patternBuf = pattern;
                mini.SetActive(false);
                def.SetActive(true);

                mat1.SetTextureOffset("_SecondTex", new Vector2(0.00f, 0.00f));
                mat3.SetTextureOffset("_SecondTex", new Vector2(0.00f, 0.00f));

                mat2.SetTextureOffset("_SecondTex", new Vector2(offsetX, offsetY));
                mat4.SetTextureOffset("_SecondTex", new Vector2(offsetX, offsetY));

                cols = 20;                                                

                // Uses the stored aspect, so def rows can differ from 20, while mini is always 20
                // by 20.
                rows = Mathf.RoundToInt(cols * aspect);

                mat1.mainTextureScale = new Vector2(cols, rows);
                mat2.mainTextureScale = new Vector2(cols, rows);
                mat3.mainTextureScale = new Vector2(cols, rows);
                mat4.mainTextureScale = new Vector2(cols, rows);

                // The controller's list is replaced, in child order, by the pieces of the
                // container just shown; all of them are then rotated down.
                SequinsController.I.objs.Clear();
                for (int i = 0; i < def.transform.childCount; i++)
                {
                    GameObject child = def.transform.GetChild(i).gameObject;
                    SequinsController.I.objs.Add(child);
                }

                SequinsController.I.RotateAllDown();

                break;
            case (Pattern.mini):
                patternBuf = pattern;
                mini.SetActive(true);
                def.SetActive(false);

                // Mini uses fixed offsets for both grids instead of offsetX and offsetY.
                mat1.SetTextureOffset("_SecondTex", new Vector2(0.02f, 0.02f));
                mat3.SetTextureOffset("_SecondTex", new Vector2(0.02f, 0.02f));

                mat2.SetTextureOffset("_SecondTex", new Vector2(0.045f, 0.04f));
                mat4.SetTextureOffset("_SecondTex", new Vector2(0.045f, 0.04f));

                cols = 20;                                              

                rows = 20;
                mat1.mainTextureScale = new Vector2(cols, rows);
                mat2.mainTextureScale = new Vector2(cols, rows);
                mat3.mainTextureScale = new Vector2(cols, rows);
                mat4.mainTextureScale = new Vector2(cols, rows);

                SequinsController.I.objs.Clear();
                for (int i = 0; i < mini.transform.childCount; i++)
                {
                    GameObject child = mini.transform.GetChild(i).gameObject;
                    SequinsController.I.objs.Add(child);
                }

                SequinsController.I.RotateAllDown();

                break;
        }
    }

    void Update()
    {
        // Lets a pattern value set directly on the field take effect without an explicit call to
        // Change.
        if(patternBuf != pattern)
        {
            Change();
        }

        if(create)
        {
            BuildPiecesTwoSide();

            create = false;
        }
    }

    /// <summary>
    /// Creates the def layout. It first places rows*cols pieces from spawnPoint upward, then
    /// another rows*cols pieces shifted right by half a piece and up by nine sixteenths of one. All
    /// pieces are parented to def. Every call adds new pieces and leaves existing ones in place.
    /// </summary>
    public void BuildPiecesTwoSide()
    {

        mat1.SetTextureOffset("_SecondTex", new Vector2(0.00f, 0.00f));
        mat3.SetTextureOffset("_SecondTex", new Vector2(0.00f, 0.00f));

        mat2.SetTextureOffset("_SecondTex", new Vector2(offsetX, offsetY));
        mat4.SetTextureOffset("_SecondTex", new Vector2(offsetX, offsetY));

        // This local rows hides the field and leaves it unchanged.
        int rows = Mathf.RoundToInt(cols * aspect);

        Vector3 pos = spawnPoint.position;
        pos.z = z;
        float startPosX = pos.x;

        // Each tile covers one cell of the texture; with cols 20, a cell is 0.05 wide.
        float uvWidth = 1.0f / cols;
        float uvHeight = 1.0f / rows;

        // With scale 1: startYOffset is 0.5, firstGapX 0.25, firstGapY 0.125 and bufOffset 0.0625,
        // so the shifted grid starts 0.5 right and 0.5625 up.
        float startYOffset = (scale / 2);

        float firstGapX = (startYOffset / 2);
        float otherGapX = (scale - firstGapX);

        float firstGapY = (firstGapX / 2);
        float otherGapY = (firstGapX + firstGapY);

        float bufOffset = (firstGapY / 2);

        mat1.mainTextureScale = new Vector2(cols, rows);
        mat2.mainTextureScale = new Vector2(cols, rows);
        mat3.mainTextureScale = new Vector2(cols, rows);
        mat4.mainTextureScale = new Vector2(cols, rows);

        
        for (int i = 0; i < rows; i++)
        {
            
            for (int j = 0, k = (cols - 1); j < cols; j++, k--)
            {
                GameObject go = Instantiate(prefab);
                Transform tr = go.transform;
                
                tr.position = pos;
                tr.localScale = new Vector3(scale, scale, scale);
                tr.rotation = new Quaternion(tr.rotation.x, tr.rotation.y, tr.rotation.z, tr.rotation.w); 

                go.transform.parent = def.transform;


                // Child 1 shows its cell upright, while child 0 shows the same cell with its
                // corners swapped diagonally, which turns it 180 degrees.
                go.transform.GetChild(1).GetComponent<Renderer>().material = mat1;
                go.transform.GetChild(1).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 0, 1, 3, 2);

                go.transform.GetChild(0).GetComponent<Renderer>().material = mat3;
                go.transform.GetChild(0).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 3, 2, 0, 1);

                pos.x += (scale);
            }
            // After each row, move up one step and return to the left edge.
            pos.y += (scale);
            pos.x = startPosX;
        }


        // The second pass restarts at the spawn point, so both grids share one origin.
        pos = spawnPoint.position;
        pos.z = z;
        startPosX = pos.x;

        for (int i = 0; i < rows; i++)
        {
            if(i == 0)
            {
                // Only the first row gets the extra half step plus bufOffset; later rows follow at
                // the normal spacing.
                pos.y += startYOffset + bufOffset;
            }
            else
            {
                pos.y += (scale);
            }

            pos.x = startPosX + startYOffset;

            for (int j = 0, k = (cols - 1); j < cols; j++, k--)
            {
                GameObject go = Instantiate(prefab);
                Transform tr = go.transform;
                
                tr.position = pos;
                tr.localScale = new Vector3(scale, scale, scale);
                tr.rotation = new Quaternion(tr.rotation.x, tr.rotation.y, tr.rotation.z, tr.rotation.w); 
                go.transform.parent = def.transform;



                // The shifted grid reuses the same texture cells but with mat2 and mat4 and their
                // offset second texture.
                go.transform.GetChild(1).GetComponent<Renderer>().material = mat2;
                go.transform.GetChild(1).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 0, 1, 3, 2);

                go.transform.GetChild(0).GetComponent<Renderer>().material = mat4;
                go.transform.GetChild(0).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 3, 2, 0, 1);

                pos.x += scale;        
            }
        }
    }

    /// <summary>
    /// Builds a quad of the given size, centred on the origin. Vertices are 0 bottom-left, 1
    /// top-left, 2 bottom-right and 3 top-right. uv1 to uv4 name the vertices that receive the
    /// cell's bottom-left, top-left, top-right and bottom-right corners. The order 0,1,3,2
    /// therefore maps the cell straight, and 3,2,0,1 turns it 180 degrees.
    /// </summary>
    Mesh CreateMesh(float height, float width, float uvHeight, float uvWidth, int colsIteration, int rowsIteration, int uv1, int uv2, int uv3, int uv4)
    {
        Mesh mesh = new Mesh();

        Vector3[] vertices = new Vector3[4];
        float hH = height * 0.5f;           
        float hWidth = width * 0.5f;       

        vertices[0] = new Vector3(-hWidth, -hH, 0.0f); 
        vertices[1] = new Vector3(-hWidth, hH, 0.0f); 
        vertices[2] = new Vector3(hWidth, -hH, 0.0f); 
        vertices[3] = new Vector3(hWidth, hH, 0.0f); 


        Vector2[] uv = new Vector2[vertices.Length];
        // Example: with cols 20 and rows 30, column 2, row 5 spans u from 0.1 to 0.15 and v from
        // about 0.167 to 0.2.
        uv[uv1] = new Vector2(colsIteration * uvWidth, rowsIteration * uvHeight);
        uv[uv2] = new Vector2(colsIteration * uvWidth, (rowsIteration + 1) * uvHeight);
        uv[uv3] = new Vector2((colsIteration + 1) * uvWidth, (rowsIteration +1) * uvHeight);
        uv[uv4] = new Vector2((colsIteration + 1) * uvWidth, rowsIteration * uvHeight);

        // Two triangles, 0-1-2 and 3-2-1, cover the quad and share the diagonal from vertex 1 to
        // vertex 2.
        int[] tri = new int[] { 0, 1, 2, 3, 2, 1 };

        Vector3[] normals = new Vector3[vertices.Length];
        for (int i = 0; i < normals.Length; i++)
            normals[i] = Vector3.forward;

        // Create mesh by updating vertices, uv, tri and normals
        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = tri;
        mesh.normals = normals;

        // Normals are recomputed from the triangles, replacing the forward vectors assigned above.
        mesh.RecalculateNormals();

        return mesh;
    }

    /// <summary>
    /// Inspector context-menu entry; it rotates through the assigned sc field rather than the
    /// singleton.
    /// </summary>
    [ContextMenu("Rotate All Down")]
    void RotateDown()
    {
        sc.RotateAllDown();
    }

    /// <summary>
    /// Same two-grid layout as BuildPiecesTwoSide, with three differences: pieces are parented to
    /// mini, the mini offsets are used, and the current rows field is used rather than recomputed.
    /// The start is leftBottomPoint, mapped from the UI camera's screen position back into the
    /// world through the first game camera.
    /// </summary>
    public void BuildPiecesTwoSideQuiz()
    {
        mat1.SetTextureOffset("_SecondTex", new Vector2(0.02f, 0.02f));
        mat3.SetTextureOffset("_SecondTex", new Vector2(0.02f, 0.02f));

        mat2.SetTextureOffset("_SecondTex", new Vector2(0.045f, 0.04f));
        mat4.SetTextureOffset("_SecondTex", new Vector2(0.045f, 0.04f));

        // The UI point becomes screen coordinates and then a world position through cams[0]; its z
        // is replaced right after.
        Vector3 pos = gameScr.cams[0].ScreenToWorldPoint(gameScr.UICam.GetComponent<Camera>().WorldToScreenPoint(leftBottomPoint.position));
        pos.z = z;
        float startPosX = pos.x;

        float uvWidth = 1.0f / cols;
        float uvHeight = 1.0f / rows;

        float startYOffset = (scale / 2);

        float firstGapX = (startYOffset / 2);
        float otherGapX = (scale - firstGapX);

        float firstGapY = (firstGapX / 2);
        float otherGapY = (firstGapX + firstGapY);

        float bufOffset = (firstGapY / 2);

        mat1.mainTextureScale = new Vector2(cols, rows);
        mat2.mainTextureScale = new Vector2(cols, rows);
        mat3.mainTextureScale = new Vector2(cols, rows);
        mat4.mainTextureScale = new Vector2(cols, rows);

        
        for (int i = 0; i < rows; i++)
        {
            
            for (int j = 0, k = (cols - 1); j < cols; j++, k--)
            {
                GameObject go = Instantiate(prefab);
                Transform tr = go.transform;
                
                tr.position = pos;
                tr.localScale = new Vector3(scale, scale, scale);
                tr.rotation = new Quaternion(tr.rotation.x, tr.rotation.y, tr.rotation.z, tr.rotation.w); 

                go.transform.parent = mini.transform;


                go.transform.GetChild(1).GetComponent<Renderer>().material = mat1;
                go.transform.GetChild(1).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 0, 1, 3, 2);

                go.transform.GetChild(0).GetComponent<Renderer>().material = mat3;
                go.transform.GetChild(0).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 3, 2, 0, 1);

                pos.x += (scale);
            }
            pos.y += (scale);
            pos.x = startPosX;
        }


        // The shifted grid starts from the same projected point.
        pos = gameScr.cams[0].ScreenToWorldPoint(gameScr.UICam.GetComponent<Camera>().WorldToScreenPoint(leftBottomPoint.position));
        pos.z = z;
        startPosX = pos.x;

        for (int i = 0; i < rows; i++)
        {
            if(i == 0)
            {
                pos.y += startYOffset + bufOffset;
            }
            else
            {
                pos.y += (scale);
            }

            pos.x = startPosX + startYOffset;

            for (int j = 0, k = (cols - 1); j < cols; j++, k--)
            {
                
                GameObject go = Instantiate(prefab);
                Transform tr = go.transform;
                
                tr.position = pos;
                tr.localScale = new Vector3(scale, scale, scale);
                tr.rotation = new Quaternion(tr.rotation.x, tr.rotation.y, tr.rotation.z, tr.rotation.w); 
                go.transform.parent = mini.transform;



                go.transform.GetChild(1).GetComponent<Renderer>().material = mat2;
                go.transform.GetChild(1).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 0, 1, 3, 2);

                go.transform.GetChild(0).GetComponent<Renderer>().material = mat4;
                go.transform.GetChild(0).GetComponent<MeshFilter>().mesh = CreateMesh(1f, 1f, uvHeight, uvWidth, j, i, 3, 2, 0, 1);

                pos.x += scale;
                        
            }
        }
    }

    /// <summary>
    /// side 0 updates the child-0 materials (mat3 and mat4), and side 1 the child-1 materials (mat1
    /// and mat2). Any other value changes nothing.
    /// </summary>
    public void SetTexture(Texture2D tex, int side, Color color)
    {
        switch(side)
        {
            case (0):
                mat3.SetTexture("_SecondTex", tex);
                mat4.SetTexture("_SecondTex", tex);
                mat3.SetColor("_Color", color);
                mat4.SetColor("_Color", color);
                break;
            case (1):
                mat1.SetTexture("_SecondTex", tex);
                mat2.SetTexture("_SecondTex", tex);
                mat1.SetColor("_Color", color);
                mat2.SetColor("_Color", color);
                break;
        }


    }

    /// <summary>
    /// mask goes to the child-1 materials, mask2 to the child-0 materials and shadow to mat5. Awake
    /// calls this with the textures held in the fields.
    /// </summary>
    public void SetMask(Texture2D mask, Texture2D mask2, Texture2D shadow)
    {
        mat3.SetTexture("_MainTex", mask2);
        mat4.SetTexture("_MainTex", mask2);
        
        mat1.SetTexture("_MainTex", mask);
        mat2.SetTexture("_MainTex", mask);

        mat5.SetTexture("_MainTex", shadow);

    }
}

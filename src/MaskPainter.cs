/*
 * Lets the player paint with the mouse onto a runtime texture shown in a RawImage, spending energy
 * for each newly painted grid block until it runs out. While the button is held, Update maps the
 * cursor into the image, paints a dot or a line of dots from the previous point, uploads the
 * texture once per frame, and every checkInterval seconds measures the share of the detection
 * area's blocks that contain paint. Submit unlocks at 80% coverage or when energy is exhausted,
 * and ResetRound restores the texture, grid, energy and UI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MaskPainter : MonoBehaviour
{
    public RawImage drawImage;
    public RectTransform detectionArea;

    public TMP_Text percentageText;
    public Button submitbtn;
    public Image submitbtnimg;

    public Color drawColor = Color.red;

    public int brushSize = 8;
    public int textureSize = 1024;
    public int gridSize = 16;

    public Color disabledcolor = Color.gray;
    public Color enabledcolor = Color.yellow;

    public float checkInterval = 0.2f;
    /// <summary>
    /// Coverage is rechecked only after each checkInterval seconds of holding the button, because
    /// the scan reads pixels one at a time.
    /// </summary>
    private float checkTimer;

    public Slider energySlider;
    public float maxEnergy = 200f;
    private float currentEnergy;
    private bool canDraw = true;

    private Texture2D drawTxt;
    private RectTransform rectTransform;
    /// <summary>
    /// This is null between strokes, so a press starts with a single dot and later frames join to
    /// it with a line.
    /// </summary>
    private Vector2? lastPoint = null;
    private bool dirty = false;

    /// <summary>
    /// One flag per gridSize-square block of pixels, used only to charge energy the first time a
    /// block gets paint.
    /// </summary>
    private bool[,] paintedGrid;
    private int gridW, gridH;

    public AudioSource paintAudio;
    private bool isPaintingSoundPlaying;

    void Start()
    {
        rectTransform = drawImage.rectTransform;

        // Create new texture
        drawTxt = new Texture2D(textureSize, textureSize, TextureFormat.RGBA32, false);
        drawTxt.filterMode = FilterMode.Point;

        // ClearTexture fills textureSize squared pixels, which the texture above holds.
        ClearTexture();

        drawImage.texture = drawTxt;

        // Setup grid based on texture size
        gridW = textureSize / gridSize;
        gridH = textureSize / gridSize;
        // Grid dimensions come from textureSize, the texture's own size, so every painted pixel
        // lands in a cell.
        paintedGrid = new bool[gridW, gridH];

        submitbtn.interactable = false;
        submitbtnimg.color = disabledcolor;

        currentEnergy = maxEnergy;

        energySlider.value = 1f;
    }

    void Update()
    {


        // The audio follows the held button only while drawing is allowed, so it stops when energy
        // runs out even if the button is still down.
        bool shouldBePlaying = Input.GetMouseButton(0) && canDraw;

        if (shouldBePlaying && !isPaintingSoundPlaying)
        {
            paintAudio.Play();
            isPaintingSoundPlaying = true;
        }
        else if (!shouldBePlaying && isPaintingSoundPlaying)
        {
            paintAudio.Stop();
            isPaintingSoundPlaying = false;
        }

        if (!canDraw)
        {
            return;
        }

        // Hold left click
        if (Input.GetMouseButton(0))
        {           

            Vector2 localPoint;

            // A null camera suits a Screen Space Overlay canvas, and the point comes back in the
            // image's local space.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                rectTransform,
                Input.mousePosition,
                null,
                out localPoint
            );

            if (lastPoint == null)
            {
                paint(localPoint);
            }
            else
            {
                drawLine(lastPoint.Value, localPoint);
            }

            lastPoint = localPoint;

            checkTimer += Time.deltaTime;

            if (checkTimer >= checkInterval)
            {
                checkTimer = 0f;
                UpdatePercentageUI();
            }
        }

        // Reset line when release click
        if (Input.GetMouseButtonUp(0))
        {
            lastPoint = null;
        }

        // Apply to texture once per frame
        if (dirty)
        {
            // Apply uploads the whole texture, so it runs once per frame after all the SetPixel
            // calls.
            drawTxt.Apply();
            dirty = false;
        }

    }
    public void paint(Vector2 localPoint)
    {
        Rect rect = rectTransform.rect;

        // Convert local UI point to texture coordinates
        float x = (localPoint.x - rect.x) / rect.width;
        float y = (localPoint.y - rect.y) / rect.height;

        int texX = (int)(x * drawTxt.width);
        int texY = (int)(y * drawTxt.height);

        drawCircle(texX, texY);
    }

    public void drawCircle(int cx, int cy)
    {
        // Only offsets inside the radius of the scanned square are kept, so brushSize 8 paints a
        // disc of radius 8 pixels, clipped at the texture edges.
        for (int x = -brushSize; x <= brushSize; x++)
        {
            for (int y = -brushSize; y <= brushSize; y++)
            {
                // Only draw inside circle
                if (x * x + y * y <= brushSize * brushSize)
                {
                    int px = cx + x;
                    int py = cy + y;

                    if (px < 0 || px >= textureSize || py < 0 || py >= textureSize)
                    {
                        continue;
                    }

                    drawTxt.SetPixel(px, py, drawColor);
                    dirty = true;

                    // With gridSize 16, pixel (35, 70) falls in block (2, 4).
                    int gridX = px / gridSize;
                    int gridY = py / gridSize;

                    if (gridX >= 0 && gridX < gridW && gridY >= 0 && gridY < gridH)
                    {
                        if (!paintedGrid[gridX, gridY])
                        {
                            // Each block charges 0.5 only once; with maxEnergy 200 that is 400
                            // blocks of the 4096 in a 1024 texture at gridSize 16.
                            paintedGrid[gridX, gridY] = true;

                            // Use Energy per new painted cell
                            UseEnergy(0.5f);
                        }
                    }
                }
            }
        }
    }

    public void UseEnergy(float amount)
    {
        if (!canDraw)
        {
            return;
        }

        // The slider shows the remaining fraction, so 150 of 200 gives 0.75; energy can end
        // slightly below zero.
        currentEnergy -= amount;

        float value = currentEnergy / maxEnergy;
        energySlider.value = value;

        if (energySlider != null)
        {
            energySlider.value = value;
        }

        // Drawing stays off until ResetRound, and later calls return at the top.
        if (currentEnergy <= 0)
        {
            canDraw = false;
            OnEnergyEmpty();
        }
    }

    private void OnEnergyEmpty()
    {
        canDraw = false;

        submitbtn.interactable = true;
        submitbtnimg.color = enabledcolor;

        // This appends to the current percentage text rather than replacing it.
        percentageText.text += "\nOut of paint!";
    }

    // To Clear the drawn result
    public void ClearTexture()
    {
        Color clear = new Color(0, 0, 0, 0);
        Color[] pixels = new Color[textureSize * textureSize];

        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = clear;
        }

        drawTxt.SetPixels(pixels);
        drawTxt.Apply();
    }

    public void drawLine(Vector2 from, Vector2 to)
    {
        float distance = Vector2.Distance(from, to);
        // Dots are placed about every 2 local units, so a 9-unit move gives 5 steps and 6 dots,
        // counting both ends.
        int steps = Mathf.CeilToInt(distance / 2f);

        for (int i = 0; i <= steps; i++)
        {
            Vector2 point = Vector2.Lerp(from, to, i / (float)steps);
            paint(point);
        }
    }

    public float CheckRectPaintPercentage()
    {
        Rect rect = rectTransform.rect;

        // Detection area rect in world space
        Vector3[] corners = new Vector3[4];
        detectionArea.GetWorldCorners(corners);

        // caver area rect in local space
        for (int i = 0; i < 4; i++)
        {
            // The corners move into the paint image's local space, where corners[0] is the
            // bottom-left and corners[2] the top-right.
            corners[i] = rectTransform.InverseTransformPoint(corners[i]);
        }

        Vector2 min = corners[0];
        Vector2 max = corners[2];

        // Convert corner to texture coordinates
        float minU = (min.x + rect.width * 0.5f) / rect.width;
        float minV = (min.y + rect.height * 0.5f) / rect.height;

        float maxU = (max.x + rect.width * 0.5f) / rect.width;
        float maxV = (max.y + rect.height * 0.5f) / rect.height;

        int minPixelX = Mathf.FloorToInt(minU * drawTxt.width);
        int minPixelY = Mathf.FloorToInt(minV * drawTxt.height);

        int maxPixelX = Mathf.FloorToInt(maxU * drawTxt.width);
        int maxPixelY = Mathf.FloorToInt(maxV * drawTxt.height);

        int painted = 0;
        int total = 0;

        // Blocks start at the area's own corner, so they need not line up with paintedGrid, and
        // each counts once however much paint it holds.
        for (int x = minPixelX; x < maxPixelX; x += gridSize)
        {
            for (int y = minPixelY; y < maxPixelY; y += gridSize)
            {
                total++;
                if (IsCellPainted(x, y))
                {
                    painted++;
                }
            }
        }

        if (total == 0)
        {
            return 0f;
        }

        // For example, 30 painted blocks out of 40 gives 75.
        return (painted / (float)total) * 100f;
    }

    private bool IsCellPainted(int startX, int startY)
    {
        for (int x = 0; x < gridSize; x++)
        {
            for (int y = 0; y < gridSize; y++)
            {
                int px = startX + x;
                int py = startY + y;

                if (px >= drawTxt.width || py >= drawTxt.height)
                    continue;

                Color pixel = drawTxt.GetPixel(px, py);

                // Any pixel with alpha above 0.1 counts, and the search stops at the first one
                // found.
                if (pixel.a > 0.1f)
                {
                    return true;
                }
            }
        }

        return false;
    }

    void UpdatePercentageUI()
    {
        float percentage = CheckRectPaintPercentage();

        percentageText.text = percentage.ToString("F0") + "%";

        bool success = percentage >= 80f;

        submitbtn.interactable = success;
        submitbtnimg.color = success ? enabledcolor : disabledcolor;

        if (success)
        {
            percentageText.text += "  Success!";
        }
    }

    public void OnDestroy()
    {
        // The texture was made with new, so it is released here along with the component.
        if (drawTxt != null)
            Destroy(drawTxt);
    }

    public void ResetRound()
    {       
        ClearTexture();

        // Reset painted grid
        for (int x = 0; x < gridW; x++)
        {
            for (int y = 0; y < gridH; y++)
            {
                paintedGrid[x, y] = false;
            }
        }

        // Reset energy
        currentEnergy = maxEnergy;
        energySlider.value = 1f;
        canDraw = true;

        // UI Reset
        percentageText.text = "0%";
        submitbtn.interactable = false;
        submitbtnimg.color = disabledcolor;

        lastPoint = null;
        checkTimer = 0f;

        if (paintAudio.isPlaying)
        {
            paintAudio.Stop();
        }
    }

    /// <summary>
    /// Returns coverage as a 0-1 fraction, so 85% gives 0.85.
    /// </summary>
    public float GetPaintQuality01()
    {
        return Mathf.Clamp01(CheckRectPaintPercentage() / 100f);
    }
}

/*
 * Tests for scene view components: inventory slot highlighting, camera fitting to a clamp area, UI
 * letterboxing, scrolling water and random eye blinks. Each test builds components in the test
 * scene, sets their fields, advances simulated time with Run, RunUntil or Engine.Frame, and then
 * checks transforms, material values or animator triggers.
 */
using AC;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ViewTests : TestScene
{
    [Fact]
    public void SelectedSlot_GrowsTo1_4_AndInverts_OthersStay()
    {
        var stick = new InvItem { id = 7 };
        // The stick sits at index 1 of localItems, so slot1 (index 1) shows the selected item and
        // slot0 (index 0) shows item 3.
        KickStarter.runtimeInventory.localItems.AddRange(new[] { new InvItem { id = 3 }, stick });
        KickStarter.runtimeInventory.SelectedItem = stick;
        var slot0 = Add<InventorySlotDisplay>();
        var slot1 = Add<InventorySlotDisplay>();
        slot0.MyMaterial = new Material();
        slot1.MyMaterial = new Material();
        slot1.MySlotIndex = 1;
        // Three seconds lets the scale animation settle before the 1.4 and 1 values are checked.
        Run(3f);

        Assert.Equal(1.4f, slot1.GetComponent<RectTransform>().localScale.x, 3);
        Assert.Equal(1f, slot1.MyMaterial.GetFloat("_InvertColors"), 3);
        Assert.Equal(1f, slot0.GetComponent<RectTransform>().localScale.x, 3);
        Assert.Equal(0f, slot0.MyMaterial.GetFloat("_InvertColors"), 3);
    }

    [Fact]
    public void Camera_ShrinksToSceneArea_SetsConstraints_AndFollowsResolution()
    {
        Camera cam = null;
        GameCamera2D constraints = null;
        Engine.Build(() =>
        {
            cam = Add<Camera>();
            cam.transform.position = new Vector3(1f, 0f, -10f);
            KickStarter.mainCamera.attachedCamera = constraints = cam.gameObject.AddComponent<GameCamera2D>();
            var clamp = cam.gameObject.AddComponent<CameraClamp>();
            clamp.TopLeftMax = new GameObject();
            clamp.TopLeftMax.transform.position = new Vector3(-4f, 4f, 0f);
            clamp.BottomRightMax = new GameObject();
            clamp.BottomRightMax.transform.position = new Vector3(4f, -4f, 0f);
        });
        Engine.Frame(0.1f);

        // 16:9 on an 8 by 8 area: the height clamp gives 4, the width clamp 8 / (16/9) / 2 = 2.25.
        Assert.Equal(2.25f, cam.orthographicSize, 3);
        Assert.Equal(-1f, constraints.constrainHorizontal.x, 3);
        Assert.Equal(-1f, constraints.constrainHorizontal.y, 3);
        Assert.Equal(1.75f, constraints.constrainVertical.x, 3);

        // Only the screen width changes here; the orthographic size is expected to stay 2.25 while
        // the horizontal constraint moves from -1 to -2.
        Screen.width = 1440;
        Engine.Frame(0.1f);
        Assert.Equal(2.25f, cam.orthographicSize, 3);
        Assert.Equal(-2f, constraints.constrainHorizontal.x, 3);
    }

    [Fact]
    public void UIPanel_InsetByLetterboxMargins()
    {
        KickStarter.mainCamera.aspectRatio = 4f / 3f;
        var fit = Add<FitUIToAspectRatio>();
        fit.mainPanel = new GameObject().transform;
        fit.m_canvasScaler = fit.gameObject.AddComponent<CanvasScaler>();
        fit.m_canvasScaler.referenceResolution = new Vector2(960f, 540f);
        Engine.Frame(0.1f);

        // Reference 960 by 540 at 4:3 gives a panel width of 540 * 4/3 = 720, so the width shrinks
        // by 960 - 720 = 240 and the height is unchanged.
        Assert.Equal(-240f, fit.mainPanel.sizeDelta.x, 3);
        Assert.Equal(0f, fit.mainPanel.sizeDelta.y, 3);
    }

    [Fact]
    public void Water_ScrollsItsOwnMaterialCopy()
    {
        var shared = new Material();
        Water2DScript water = null;
        Engine.Build(() =>
        {
            var rend = Add<Renderer>();
            rend.sharedMaterial = shared;
            water = rend.gameObject.AddComponent<Water2DScript>();
            water.speed = new Vector2(0.5f, 0.25f);
        });
        Run(2f);

        var offset = water.GetComponent<Renderer>().material.mainTextureOffset;
        // Speed (0.5, 0.25) over 2 seconds gives an offset of (1, 0.5).
        Assert.Equal(1f, offset.x, 3);
        Assert.Equal(0.5f, offset.y, 3);
        // The shared material's offset stays 0, so the scroll is written to the renderer's own
        // material instance.
        Assert.Equal(0f, shared.mainTextureOffset.x);
    }

    [Fact]
    public void Eyes_OpenEvery8_3To18_4s_FirstDelayedByOffset()
    {
        var augen = Add<Animator>();
        var eyes = augen.gameObject.AddComponent<RandomAugen>();
        eyes.Augen = augen;
        eyes.Offset = 20f;

        float first = RunUntil(() => augen.triggers.Count > 0, 100f);
        // The bounds are 20 + 8.3 and 20 + 18.4, each widened by 0.1 s.
        Assert.InRange(first, 28.2f, 38.5f);
        // The second call's result is checked against the interval without the offset.
        Assert.InRange(RunUntil(() => augen.triggers.Count > 1, 100f), 8.2f, 18.5f);
        Assert.All(augen.triggers, t => Assert.Equal("Augen", t));
    }
}

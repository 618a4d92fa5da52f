/*
 * Drives the coloring scene through Session's text commands and checks what it shows: thumbnail
 * sprite names, the opened drawing's textures and the pixel counts of its paint layer. Each test
 * loads the scene afresh, waits 0.1 s, sends HUD or ColoringManager messages, then reads
 * components by object path. The tests expect a 32 by 24 paint texture (768 pixels) split into two
 * zones of 384, so a count of 384 means exactly one zone was filled or cleared.
 */
using UnityEngine;
using Xunit;
using static Session;

public class ColoringTests
{
    private static readonly Color Red = new Color(1f, 0f, 0f);

    /// <summary>Opens the cat (left red zone, right blue zone) with the red brush.</summary>
    private static void OpenCatWithRed()
    {
        Load("coloring");
        Do("wait 0.1", "send HUD SelectDrawings Thumb1", "send ColoringManager PickUpColor ColorRed");
    }

    [Fact]
    public void ChoosingACollectionFillsTheThumbnails()
    {
        Load("coloring");
        Do("wait 0.1");
        Assert.Equal("thumb_cat", Get<UISprite>("Thumb1").spriteName);
        Assert.Equal("thumb_dog", Get<UISprite>("Thumb2").spriteName);

        Do("send HUD SelectCollection SeaCollection");
        Assert.Equal("thumb_fish", Get<UISprite>("Thumb1").spriteName);
        Assert.Equal("thumb_dog", Get<UISprite>("Thumb2").spriteName);
        // Do returns error output too, so an empty string means opening the second thumbnail
        // printed nothing at all.
        Assert.Empty(Do("send HUD SelectDrawings Thumb2"));
        Assert.Equal("cover_animals", Get<UISprite>("HUD/Cover").spriteName);
        Assert.Equal("cover_sea", Get<UISprite>("SeaCollection/SeaCover").spriteName);
    }

    [Fact]
    public void ChoosingAThumbnailOpensItsDrawing()
    {
        Load("coloring");
        Do("wait 0.1", "send HUD SelectDrawings Thumb2", "wait 0.02");
        Assert.Equal("piece_outline", Get<UITexture>("PictureOutline").mainTexture.name);
        Texture area = Get<Renderer>("PictureArea").material.mainTexture;
        // The area texture carries the zone colours, 384 pixels each, while the separate paint
        // layer starts all clear.
        Assert.Equal(384, Count(area, new Color(0f, 1f, 0f)));
        Assert.Equal(384, Count(area, new Color(1f, 1f, 0f)));
        Texture paint = Get<UITexture>("PicturePaint").mainTexture;
        Assert.Equal((32, 24), (paint.width, paint.height));
        Assert.Equal(32 * 24, Count(paint, Color.clear));
        // Enumerating a Transform yields its children, so this asserts that no stickers exist yet.
        Assert.Empty(Find("Stickers").transform);
    }

    [Fact]
    public void PickingAColourSetsTheBrushAndMovesTheCircle()
    {
        OpenCatWithRed();
        // The click lands in the zone the red brush would paint, so 384 orange pixels show that
        // the new colour replaced red.
        Do("send ColoringManager PickUpColor ColorOrange", "click 300 400");
        Assert.Equal(At("ColorOrange"), At("CircleOfSelection"));
        Assert.Equal(384, Count(Get<UITexture>("PicturePaint").mainTexture, new Color(1f, 0.5f, 0f)));
    }

    [Fact]
    public void BrushPaintsTheClickedZoneOnly()
    {
        OpenCatWithRed();
        string output = Do("click 300 400");
        Texture paint = Get<UITexture>("PicturePaint").mainTexture;
        Assert.Equal(384, Count(paint, Red));
        Assert.Equal(384, Count(paint, Color.clear));
        Assert.Contains("sound draw", output);
    }

    [Fact]
    public void GumClearsTheClickedZone()
    {
        OpenCatWithRed();
        // Both zones are painted red first, so after erasing the zone at 300 400 the other zone's
        // 384 red pixels show the gum stayed inside one zone.
        Do("click 300 400", "click 700 400", "send ColoringManager SetActionToErase");
        string output = Do("click 300 400");
        Texture paint = Get<UITexture>("PicturePaint").mainTexture;
        Assert.Equal(384, Count(paint, Color.clear));
        Assert.Equal(384, Count(paint, Red));
        Assert.Contains("sound gum", output);
    }

    [Fact]
    public void StickerModeAndPausePaintNothing()
    {
        OpenCatWithRed();
        // The click in sticker mode paints nothing; after switching back to draw, the pause
        // message makes the next click print nothing and leave all 768 pixels clear.
        Do("send ColoringManager SetActionToStick", "click 300 400", "send ColoringManager SetActionToDraw", "send ColoringManager pause");
        Assert.Equal("", Do("click 300 400"));
        Assert.Equal(32 * 24, Count(Get<UITexture>("PicturePaint").mainTexture, Color.clear));

        // Sending pause a second time resumes play, and the same click then fills one zone.
        Do("send ColoringManager pause", "click 300 400");
        Assert.Equal(384, Count(Get<UITexture>("PicturePaint").mainTexture, Red));
    }
}

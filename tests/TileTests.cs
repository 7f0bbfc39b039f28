using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Tiled sprites and meshes (TileScript, TileScriptTest, TileScriptTestAnimated).
/// </summary>
public class TileTests : GameTest
{
    // The left 32x32 px of a texture, at 32 px per unit: a 1x1 quad whose u runs 0..32/textureWidth.
    static Sprite MakeSprite(int textureWidth) =>
        Sprite.Create(new Texture2D(textureWidth, 32), new Rect(0, 0, 32, 32), new Vector2(0.5f, 0.5f), 32);

    // Components are set up on an inactive object, then it is activated (Awake/OnEnable build the tile).
    static T Make<T>(Vector3 scale, Action<T> setup, Transform parent = null) where T : Component
    {
        GameObject go = new GameObject("Tile");
        go.SetActive(false);
        go.transform.SetParent(parent, false);
        go.transform.localScale = scale;
        if (typeof(T) == typeof(TileScript)) go.AddComponent<SpriteRenderer>();
        else { go.AddComponent<MeshRenderer>(); go.AddComponent<MeshFilter>(); }
        T tile = go.AddComponent<T>();
        setup(tile);
        go.SetActive(true);
        return tile;
    }

    static MaterialPropertyBlock Block(Component tile)
    {
        var block = new MaterialPropertyBlock();
        tile.GetComponent<Renderer>().GetPropertyBlock(block);
        return block;
    }

    static Mesh MeshOf(Component tile) => tile.GetComponent<MeshFilter>().mesh;

    [Fact]
    public void TiledSpritesAndMeshesRepeatOverTheirScale()
    {
        var ground = Make<TileScript>(new Vector3(3, 2, 1), t => t.canTileX = true);
        Assert.Equal(3f, Block(ground).GetFloat("RepeatX"));
        Assert.Equal(1f, Block(ground).GetFloat("RepeatY"));

        // The sprite is the left half of its texture; the mesh repeats it 3 times across and twice up.
        Sprite half = MakeSprite(64);
        var wall = Make<TileScriptTest>(new Vector3(3, 2, 1), t => t.sprite = half);
        Assert.Equal(half.vertices.Select(v => new Vector3(v.x, v.y, 0)), MeshOf(wall).vertices);
        Assert.Equal(half.triangles.Select(i => (int)i), MeshOf(wall).triangles);
        Assert.Equal(new[] { new Vector2(0, 0), new Vector2(1.5f, 0), new Vector2(0, 2), new Vector2(1.5f, 2) }, MeshOf(wall).uv);
        Assert.Same(half.texture, Block(wall).GetTexture("_MainTex"));

        // A strip of 4 frames at scale 2: the quad is one frame wide, its u shifts one frame (1/4) per interval.
        var water = Make<TileScriptTestAnimated>(new Vector3(2, 1, 1), t =>
        {
            t.sprite = MakeSprite(32);
            t.amountFrames = 4;
            t.updateInterval = 0.5f;
        });
        Assert.Equal(0.125f, MeshOf(water).vertices[1].x);
        Assert.Equal(new[] { 0f, 0.5f }, MeshOf(water).uv.Take(2).Select(u => u.x));
        Mesh before = MeshOf(water);
        EngineHost.Run(0.75f);
        Assert.Equal(1, water.currentFrame);
        Assert.Equal(new[] { 0.25f, 0.75f }, MeshOf(water).uv.Take(2).Select(u => u.x));
        Assert.True(before == null, "the replaced mesh is destroyed");
    }

    [Fact]
    public void RepeatUsesTheLocalScaleAndTheMeshTheWorldScale()
    {
        Sprite half = MakeSprite(64);
        GameObject parent = new GameObject("Parent");
        parent.transform.localScale = new Vector3(2, 2, 1);

        var strip = Make<TileScript>(new Vector3(1.5f, 4, 1), t => t.canTileY = true, parent.transform);
        Assert.Equal(1f, Block(strip).GetFloat("RepeatX"));
        Assert.Equal(4f, Block(strip).GetFloat("RepeatY"));

        var tiled = Make<TileScriptTest>(Vector3.one, t => t.sprite = half, parent.transform);
        Assert.Equal(new Vector2(1, 2), MeshOf(tiled).uv[3]);

        // Without canTile the mesh keeps the sprite's own UVs.
        var stretched = Make<TileScriptTest>(Vector3.one, t => { t.sprite = half; t.canTile = false; }, parent.transform);
        Assert.Equal(half.uv, MeshOf(stretched).uv);

        // An animated strip of 4 frames without canTile shows one frame, the next after an interval.
        var strip4 = Make<TileScriptTestAnimated>(Vector3.one, t =>
        {
            t.sprite = MakeSprite(32);
            t.canTile = false;
            t.amountFrames = 4;
            t.updateInterval = 0.5f;
        }, parent.transform);
        Assert.Equal(new[] { 0f, 0.25f }, MeshOf(strip4).uv.Take(2).Select(u => u.x));
        EngineHost.Run(0.75f);
        Assert.Equal(new[] { 0.25f, 0.5f }, MeshOf(strip4).uv.Take(2).Select(u => u.x));
    }

    [Fact]
    public void AnimatedTileWrapsAfterTheLastFrame()
    {
        var tile = Make<TileScriptTestAnimated>(Vector3.one, t =>
        {
            t.sprite = MakeSprite(32);
            t.amountFrames = 3;
            t.updateInterval = 0.5f;
        });
        Vector2[] first = MeshOf(tile).uv;
        EngineHost.Run(0.25f);
        foreach (int frame in new[] { 1, 2, 0 })
        {
            EngineHost.Run(0.5f);
            Assert.Equal(frame, tile.currentFrame);
        }
        Assert.Equal(first, MeshOf(tile).uv);
    }
}

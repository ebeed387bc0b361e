/*
 * Tests for rendering and asset helpers: the progress indicator material, an arrow drawn in
 * immediate mode while its camera is enabled, a looping movie, a runtime texture and mesh bake
 * started by a GUI click, the water components, the tunnel scrollers, and saving and reading audio
 * clips and sprites. Each test builds its objects, advances frames and checks the material, shader
 * keywords, recorded GL or GUI calls or the round-tripped data.
 */
using System.IO;
using System.Linq;
using ES2Internal;
using Kvant;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;
using Xunit;

public class RenderTests : UnityTest
{
    /// <summary>
    /// Adds a MeshRenderer and returns the same component, so it can be used inside a Make setup
    /// lambda.
    /// </summary>
    static T WithRenderer<T>(T c) where T : Component
    {
        c.gameObject.AddComponent<MeshRenderer>();
        return c;
    }

    [Fact]
    public void RenderHelpersSetTheCutoffFlagTheArrowDrawTheAlphaQuadAndLoopTheMovie()
    {
        var image = new GameObject("Progress").AddComponent<MeshRenderer>();
        image.sharedMaterial = new Material(Shader.Find("Progress"));
        Make<OVRProgressIndicator>("Indicator", p => p.progressImage = image);
        var arrow = Make<OnRender>("Arrow", r => WithRenderer(r));
        new GameObject("Main Camera").AddComponent<Camera>();
        var fleche = Make<CameraDeAlpha>("Camera_Fleche", c => c.gameObject.AddComponent<Camera>());
        var screen = Make<MovieDev>("Movie", m => m.gameObject.AddComponent<RawImage>()).GetComponent<RawImage>();
        Frames(1);
        Assert.Equal(0.3f, image.sharedMaterial.GetFloat("_AlphaCutoff"), 5);
        Assert.Equal(150, image.sortingOrder);
        // The arrow draws only while the Camera_Fleche camera is enabled; disabling it clears the
        // flag on the next frame.
        Assert.True(arrow.render);
        // The recorded calls draw one unit quad at depth 0.1 in orthographic space, between a
        // matrix push and pop.
        Assert.Equal(new[] { "PushMatrix", "LoadOrtho", "SetPass(0)", "Begin(7)", "Vertex3(0.0, 0.0, 0.1)", "Vertex3(1.0, 0.0, 0.1)",
            "Vertex3(1.0, 1.0, 0.1)", "Vertex3(0.0, 1.0, 0.1)", "End", "PopMatrix" }, GL.Calls);
        fleche.GetComponent<Camera>().enabled = false;
        Frames(1);
        Assert.False(arrow.render);
        var movie = new MovieTexture();
        screen.texture = movie;
        // Two frames after a movie texture is assigned, it is looping and playing.
        Frames(2);
        Assert.True(movie.loop && movie.isPlaying);
    }

    // A cube's 24 vertices (each corner once per face meeting there), textured with one colour.
    static GameObject Cube(string name, Color colour)
    {
        var cube = new GameObject(name);
        cube.AddComponent<MeshFilter>().sharedMesh = new Mesh
        {
            vertices = Enumerable.Range(0, 24).Select(i => new Vector3(i & 1, (i >> 1) & 1, (i >> 2) & 1)).ToArray(),
            uv = Enumerable.Range(0, 24).Select(i => new Vector2(i & 1, (i >> 1) & 1)).ToArray(),
        };
        var texture = new Texture2D(2, 2, TextureFormat.RGBA32, false);
        texture.SetPixels(Enumerable.Repeat(colour, 4).ToArray());
        cube.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Standard"));
        cube.GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_MainTex", texture);
        return cube;
    }

    [Fact]
    public void RuntimeBakeAtlasesAndCombinesTheCubesOnClick()
    {
        var cubes = new[] { Cube("Red", Color.red), Cube("Green", Color.green) };
        var target = Make<MB3_TextureBaker>("Baker", b => b.objectsToCombine.AddRange(cubes)).gameObject;
        var meshBaker = Make<MB3_MeshBaker>("Mesh", null, target.transform);
        Make<BakeTexturesAtRuntime>("Bake", b => b.target = target);
        Make<MB_PrepareObjectsForDynamicBatchingDescription>("Description");
        Make<MB_BatchPrepareObjectsForDynamicBatchingDescription>("Batch description");
        Frames(1);
        // No combined mesh exists until the button is clicked.
        Assert.Null(meshBaker.GetComponent<MeshFilter>());
        GUI.QueueClick("Combine textures & build combined mesh");
        Frames(2);
        Material result = target.GetComponent<MB3_TextureBaker>().resultMaterial;
        Assert.Equal("Diffuse", result.shader.name);
        Assert.Same(result, meshBaker.GetComponent<MeshRenderer>().sharedMaterial);
        Mesh mesh = meshBaker.GetComponent<MeshFilter>().sharedMesh;
        // 48 vertices are the two 24-vertex cubes.
        Assert.Equal(48, mesh.vertices.Length);
        // The atlas places the two textures side by side: the first cube's u values fall in 0 to
        // 0.5 and the second's in 0.5 to 1.
        Assert.Equal(new[] { 0f, 0.5f, 0.5f, 1f }, new[] { mesh.uv.Take(24), mesh.uv.Skip(24) }.SelectMany(u => new[] { u.Min(t => t.x), u.Max(t => t.x) }));
        // Once combined, the source cubes' renderers are switched off.
        Assert.All(cubes, c => Assert.False(c.GetComponent<Renderer>().enabled));
        Assert.Contains("Time to bake textures: 0", GUI.Drawn);
        // The two description components each draw their explanatory text.
        Assert.Contains(GUI.Drawn, t => t.StartsWith("This scene creates a combined material"));
        Assert.Contains(GUI.Drawn, t => t.StartsWith("This scene is set up to create a combined material"));
    }

    [Fact]
    public void WaterSetsKeywordsLightAndWavesAndForwardsTheRenderedTile()
    {
        var material = new Material(Shader.Find("Water"));
        material.SetVector("WaveSpeed", new Vector4(1, 2, -1, 0.5f));
        material.SetFloat("_WaveScale", 1);
        var light = new GameObject("Sun").transform;
        light.eulerAngles = new Vector3(90, 0, 0);
        var water = Make<WaterBasic>("Water", w =>
        {
            w.gameObject.AddComponent<MeshRenderer>().sharedMaterial = material;
            w.gameObject.AddComponent<WaterBase>().sharedMaterial = material;
            w.gameObject.AddComponent<PlanarReflection>();
            w.gameObject.AddComponent<SpecularLighting>().specularLight = light;
            w.gameObject.AddComponent<Displace>();
        });
        var tile = Make<WaterTile>("Tile", t => WithRenderer(t), water.transform);
        var camera = new GameObject("C").AddComponent<Camera>();
        // Two 30-second frames advance the wave offset from WaveSpeed and _WaveScale; the result
        // is pinned below.
        Frames(2, 30f);
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        // A light tilted 90 degrees on x points straight down, so its direction is (0, -1, 0).
        // Vector4's == allows tiny float error.
        Assert.True(new Vector4(0, -1, 0, 0) == material.GetVector("_WorldLightDir"));
        Assert.Equal(new Vector4(0.5f, 0, 0.5f, 0.75f), material.GetVector("_WaveOffset"));
        Assert.Same(tile.transform, water.GetComponent<WaterBase>().RenderedTile);
        Assert.Same(camera, water.GetComponent<PlanarReflection>().RenderedBy);
        // Disabling Displace swaps the keywords right away, with no frame needed.
        water.GetComponent<Displace>().enabled = false;
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));

        var mesh = new Mesh { vertices = new[] { Vector3.zero }, normals = new[] { Vector3.up } };
        var container = new MeshContainer(mesh);
        // The container works on its own vertex array, so the mesh is unchanged until Update
        // writes the array back.
        container.vertices[0] = Vector3.one;
        Assert.Equal(Vector3.zero, mesh.vertices[0]);
        container.Update();
        Assert.Equal(Vector3.one, mesh.vertices[0]);
    }

    [Fact]
    public void TunnelScrollersAdvanceTheOffsetsBySpeedPerSecond()
    {
        var scroller = Make<TunnelScroller>("Tunnel", s => s.speed = 2);
        var noise = Make<TunnelNoiseScroller>("Noise", n => { n.rotation = 0.2f; n.speed = 1; });
        Frames(2, 0.25f);
        // Offset grows by speed times elapsed time: 2 × (2 × 0.25 s) = 1.
        Assert.Equal(1f, scroller.GetComponent<Tunnel>().offset, 5);
        Vector2 before = noise.GetComponent<Tunnel>().noiseOffset;
        Frames(2, 1f);
        // Over 2 s, the noise offset moves by rotation × 2 = 0.4 on x and speed × 2 = 2 on y.
        Assert.Equal(new Vector2(0.4f, 2f), noise.GetComponent<Tunnel>().noiseOffset - before);
    }

    [Fact]
    public void SavedAudioClipsAndSpritesComeBackEqual()
    {
        var clip = AudioClip.Create("beep", 4, 2, 44100, false, false);
        // Four samples on two channels make eight interleaved floats.
        var samples = new[] { 0.1f, -0.2f, 0.3f, -0.4f, 0.5f, -0.6f, 0.7f, -0.8f };
        clip.SetData(samples, 0);
        var texture = new Texture2D(64, 64, TextureFormat.RGBA32, false) { name = "icon" };
        var pixels = texture.GetPixels();
        // Index 65 is row 1, column 1 of the 64-wide texture; one marked pixel lets the PNG
        // comparison detect changes to the pixel data.
        pixels[65] = Color.red;
        texture.SetPixels(pixels);
        var centred = Sprite.Create(texture, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
        // The same rect with a corner pivot gives different bounds, which shows that the pivot is
        // stored.
        var corner = Sprite.Create(texture, new Rect(0, 0, 64, 64), Vector2.zero, 100);
        centred.name = "icon";

        var stream = new MemoryStream();
        var writer = new ES2Writer(stream);
        new ES2_AudioClip().Write(clip, writer);
        new ES2_Sprite().Write(centred, writer);
        new ES2_Sprite().Write(corner, writer);
        // All three objects share one stream, so they must be read back in the order they were
        // written.
        stream.Position = 0;
        var reader = new ES2Reader(stream);
        var readClip = (AudioClip)new ES2_AudioClip().Read(reader);
        var readCentred = (Sprite)new ES2_Sprite().Read(reader);
        var readCorner = (Sprite)new ES2_Sprite().Read(reader);

        Assert.Equal(("beep", 4, 2, 44100), (readClip.name, readClip.samples, readClip.channels, readClip.frequency));
        var read = new float[8];
        readClip.GetData(read, 0);
        Assert.Equal(samples, read);
        Assert.Equal(("icon", centred.rect, centred.bounds), (readCentred.name, readCentred.rect, readCentred.bounds));
        Assert.Equal(corner.bounds, readCorner.bounds);
        Assert.Equal(texture.EncodeToPNG(), readCentred.texture.EncodeToPNG());
    }

    [Fact]
    public void AClipWithFewerThanFiveFieldsReadsAsNull()
    {
        var stream = new MemoryStream();
        var writer = new ES2Writer(stream);
        // The leading byte declares four fields, one fewer than the five a clip needs, so reading
        // gives null.
        writer.Write((byte)4);
        writer.Write("beep");
        writer.Write(4);
        writer.Write(2);
        writer.Write(44100);
        stream.Position = 0;
        Assert.Null(new ES2_AudioClip().Read(new ES2Reader(stream)));
    }

    [Fact]
    public void DisplaceDisabledAtLoadSetsOffAndALoneTileUsesItsOwnWater()
    {
        // Disabled during setup, Displace sets the OFF keyword before any frame runs.
        Make<Displace>("Displace", d => d.enabled = false);
        Assert.True(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_OFF"));
        Assert.False(Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON"));

        // A tile with its own WaterBase and no water parent is rendered by the scene camera and
        // gets no reflection.
        var tile = Make<WaterTile>("Tile", t => WithRenderer(t).gameObject.AddComponent<WaterBase>());
        var camera = new GameObject("C").AddComponent<Camera>();
        Frames(1);
        Assert.Same(camera, tile.GetComponent<WaterBase>().RenderedBy);
        Assert.Null(tile.reflection);
    }
}

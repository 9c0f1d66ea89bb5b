/*
 * Tests the session naming that GraphFactory applies to a camera before creating its graph, using
 * cameras built from tag and value pairs. A name joins the type, display name and id, and a
 * counter stands in when no id is given. One camera type is named by its type alone and stores its
 * channel one lower.
 */
using System.Collections.Generic;
using dramevan;
using Xunit;

// Cameras without a device get a Graph over the native media engine, which is not loaded here:
// creation fails at once, after the factory has named the camera's session.
public class GraphFactoryTests
{
    /// <summary>
    /// Arguments are read in tag and value pairs; an odd count would index past the end.
    /// </summary>
    private static Camera Camera(params string[] tagsAndValues)
    {
        var camera = new Camera();
        for (int i = 0; i < tagsAndValues.Length; i += 2)
            camera.setProperty(tagsAndValues[i], tagsAndValues[i + 1]);
        return camera;
    }

    private static List<bool> Create(Camera camera)
    {
        var created = new List<bool>();
        // This overload takes no device.
        GraphFactory.CreateGraph(camera, (g, success) => created.Add(success));
        return created;
    }

    [Fact]
    public void ACameraIsNamedByTypeNameAndIdAndFailsWithoutTheMediaEngine()
    {
        var camera = Camera("type", "axis", "display_name", "Lobby", "id", "7");

        Assert.Equal(new[] { false }, Create(camera));
        Assert.Equal("axis/Lobby/7", camera.getCSharpProperty("session_name"));
    }

    [Fact]
    public void CamerasWithoutAnIdGetDistinctSessionNames()
    {
        var first = Camera("type", "axis", "display_name", "Lobby");
        var second = Camera("type", "axis", "display_name", "Lobby");
        Create(first);
        Create(second);

        string a = first.getCSharpProperty("session_name");
        string b = second.getCSharpProperty("session_name");
        Assert.StartsWith("axis/Lobby/", a);
        // The fixed prefix is 11 characters long, and the second camera's trailing number is one
        // higher than the first's.
        Assert.Equal(int.Parse(a.Substring(11)) + 1, int.Parse(b.Substring(11)));
    }

    [Fact]
    public void AHikVisionChannelIsStoredZeroBased()
    {
        var camera = Camera("type", "hikvision", "channel_plus_one", "3", "id", "7");
        var unparsed = Camera("type", "hikvision", "channel_plus_one", "three");
        Create(camera);
        Create(unparsed);

        // For this type the session name is the type alone, even though an id is set.
        Assert.Equal("hikvision", camera.getCSharpProperty("session_name"));
        // A channel_plus_one of "3" is stored as channel "2"; text that does not parse leaves
        // channel unset.
        Assert.Equal("2", camera.getCSharpProperty("channel"));
        Assert.Null(unparsed.getCSharpProperty("channel"));
    }
}

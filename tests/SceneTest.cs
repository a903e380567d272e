using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new scene, plays frames of the example's length and delivers contacts as
/// the physics would: to both objects.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        EngineLoop.Clear();
    }

    protected static void Play(int frames, float horizontal = 0, params KeyCode[] held)
    {
        EngineLoop.SetInput(horizontal, held);
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Frame(Program.FrameTime);
        }
    }

    protected static void Contact(string message, GameObject a, GameObject b)
    {
        a.SendMessage(message, b.GetComponent<Collider2D>());
        b.SendMessage(message, a.GetComponent<Collider2D>());
    }

    protected static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{actual} is not {expected}");
    }
}

using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// The stand-in keeps one world in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the main menu of the start's scenes, with the game's output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        Random.InitState(7);
        Console.SetOut(output);
        Scenes.Register();
        Host.LoadScene("MainMenu");
    }

    public void Dispose()
    {
        Console.SetOut(console);
    }

    /// <summary>
    /// Presses Play and lets the first map be built; the map's own enemies are taken away unless kept.
    /// </summary>
    protected void EnterGame(bool keepEnemies = false)
    {
        Assert.True(Program.Play("play"));
        Host.Frames(1);
        if (!keepEnemies)
            foreach (Transform enemy in Enemies.transform)
            {
                enemy.gameObject.SetActive(false);
                Object.Destroy(enemy.gameObject);
            }
        Host.Frames(1);
    }

    protected static GameObject Player => Object.FindObjectOfType<PlayerCharacter>().gameObject;
    protected static GameObject Enemies => Object.FindObjectOfType<LevelGenerator>().miscMapInformation.enemyParent;

    protected static GameObject Spawn(GameObject prefab, float x, float y)
    {
        GameObject enemy = Object.Instantiate(prefab, new Vector2(x, y), Quaternion.identity);
        enemy.transform.SetParent(Enemies.transform);
        return enemy;
    }

    protected static float Health(GameObject entity) => Host.Get<float>(entity.GetComponent<EntityHealth>(), "currentHealth");

    protected static void Aim(float x, float y)
    {
        Host.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
    }

    protected static int Count(string tag) => GameObject.FindGameObjectsWithTag(tag).Length;

    protected static int Named(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == name);
}

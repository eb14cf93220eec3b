using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A game as the start makes it: statics as at a fresh program start, scene 0 built, driven by host commands.</summary>
public class Game
{
    static Dictionary<FieldInfo, object> initial;
    readonly Session session;

    public Game()
    {
        // The statics go back to what they held at the first game: collections are made anew, empty as they began.
        if (initial == null)
        {
            initial = new[] { typeof(Menu), typeof(Engine), typeof(Session) }.SelectMany(a => a.Assembly.GetTypes())
                .Where(t => !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (var field in initial)
            field.Key.SetValue(null, field.Value is ICollection && !(field.Value is Array) ? Activator.CreateInstance(field.Value.GetType()) : field.Value);
        session = new Session();
    }

    /// <summary>Runs the commands and gives back all that they printed.</summary>
    public string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(c => session.Run(c)));
    }

    /// <summary>From the posting form through the post-jam jobs to a job's page, then "play".</summary>
    public string Play(string job)
    {
        return Run("click continue", "click post-jam", "click post-jam >>>", "click " + job, "click play");
    }

    /// <summary>A new game in a post-jam job's level, through its "play" button.</summary>
    public static Game InLevel(string job, int scene)
    {
        var game = new Game();
        Xunit.Assert.Contains("scene: " + scene, game.Play(job));
        return game;
    }

    public string Screen { get { return Session.Screen(); } }
    public bool Ended { get { return session.Ended; } }

    public static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }
}

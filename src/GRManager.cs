/*
 * Holds shared game data behind one lazily created instance: static tables of per-step vectors,
 * sizes and colors, a parser that turns a binary map resource into a grid and a score total for a
 * GameBoard, and helpers that read, write and zero a grid of integers in PlayerPrefs. The vector
 * tables are built once, when the class is first touched, and most entries come from
 * Util.getSqrtValue with a step index and a step count. Map data flows from Resources.Load through
 * a MemoryStream parse into gameboard.setMapData, and any exception on that path is logged and
 * swallowed. The three PlayerPrefs helpers share one key scheme, name followed by the two indices,
 * so they must agree on the grid shape.
 */
using System;
using UnityEngine;
using System.IO;


/// <summary>
/// All instance state is reached through Instance; the constructor is private, so no second object
/// can be made from outside.
/// </summary>
public class GRManager
{
    /// <summary>
    /// Scale passed to Util.getSqrtValue for the x part of both bullet tables; speedY plays the
    /// same role for their y part.
    /// </summary>
    private const float speedX = 0.025f;
    private const float speedY = 0.015f;
    /// <summary>
    /// Same role as speedX and speedY, but used only by the mushroomDie table.
    /// </summary>
    private const float mushroomDieSpeedX = 0.030f;
    private const float mushroomDieSpeedY = 0.025f;

    public const int STEP_STOP = 0;
    /// <summary>
    /// Equal to GManager.BLOCK_HEIGHT and fixed at compile time, so it follows that constant
    /// whenever it changes.
    /// </summary>
    public const float BOSS_BLOCK_GAP = GManager.BLOCK_HEIGHT;


    public static Vector3 heroGameStart = new Vector3(-0.2f, 0.5f, -0.1f);
    /// <summary>
    /// Built in three phases, with y fixed at 0.5 and z at -0.9: x is -0.28 plus
    /// Util.getSqrtValue(1.03, i, 20) for i from 0 to 19, then a run of entries with i pinned at 20
    /// so x repeats one value, then 1.8 minus Util.getSqrtValue(1.05, i, 20) for i counting back
    /// from 19 to 0.
    /// </summary>
    public static Vector3[] infoReady = new Vector3[] { new Vector3(-0.28f + Util.getSqrtValue(1.03f, 0, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 1, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 2, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 3, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 4, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 5, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 6, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 7, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 8, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 9, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 10, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 11, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 12, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 13, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 14, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 15, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 16, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 17, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 18, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 19, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f), new Vector3(-0.28f + Util.getSqrtValue(1.03f, 20, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 19, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 18, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 17, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 16, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 15, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 14, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 13, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 12, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 11, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 10, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 9, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 8, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 7, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 6, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 5, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 4, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 3, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 2, 20), 0.5f, -0.9f)
        , new Vector3(1.8f - Util.getSqrtValue(1.05f, 1, 20), 0.5f, -0.9f), new Vector3(1.8f - Util.getSqrtValue(1.05f, 0, 20), 0.5f, -0.9f)
        };

    /// <summary>
    /// All 25 entries are the same point (0.75, 0.5, -0.9), so indexing it at any position in range
    /// yields that point and only its length sets how many positions exist.
    /// </summary>
    public static Vector3[] infoClear = new Vector3[] { new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        };

    /// <summary>
    /// Same content and length as infoClear, but a separate array, so editing one leaves the other
    /// unchanged.
    /// </summary>
    public static Vector3[] infoLevelup = new Vector3[] { new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        , new Vector3(0.75f, 0.5f, -0.9f), new Vector3(0.75f, 0.5f, -0.9f)
        };

    /// <summary>
    /// Forty offsets in four runs of ten, each run stepping i from 1 to 10 of 10, with x from
    /// speedX and y from speedY; x stays positive throughout, while the y sign per run is +, -, -,
    /// +.
    /// </summary>
    public static Vector3[] bulletType1 = new Vector3[] {

            new Vector3(Util.getSqrtValue(speedX, 1, 10), Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), Util.getSqrtValue(speedY, 10, 10), 0)

            ,new Vector3(Util.getSqrtValue(speedX, 1, 10), -Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), -Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), -Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), -Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), -Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), -Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), -Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), -Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), -Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), -Util.getSqrtValue(speedY, 10, 10), 0)

            ,new Vector3(Util.getSqrtValue(speedX, 1, 10), -Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), -Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), -Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), -Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), -Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), -Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), -Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), -Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), -Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), -Util.getSqrtValue(speedY, 10, 10), 0)

            ,new Vector3(Util.getSqrtValue(speedX, 1, 10), Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), Util.getSqrtValue(speedY, 10, 10), 0)
           };

    /// <summary>
    /// Same four runs of ten as bulletType1, with the y signs mirrored to -, +, +, -, so each run
    /// here is the y-negated copy of the run at the same place in bulletType1.
    /// </summary>
    public static Vector3[] bulletType2 = new Vector3[] {
            new Vector3(Util.getSqrtValue(speedX, 1, 10), -Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), -Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), -Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), -Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), -Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), -Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), -Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), -Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), -Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), -Util.getSqrtValue(speedY, 10, 10), 0)

            ,new Vector3(Util.getSqrtValue(speedX, 1, 10), Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), Util.getSqrtValue(speedY, 10, 10), 0)

            ,new Vector3(Util.getSqrtValue(speedX, 1, 10), Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), Util.getSqrtValue(speedY, 10, 10), 0)
            
            ,new Vector3(Util.getSqrtValue(speedX, 1, 10), -Util.getSqrtValue(speedY, 1, 10), 0), new Vector3(Util.getSqrtValue(speedX, 2, 10), -Util.getSqrtValue(speedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 3, 10), -Util.getSqrtValue(speedY, 3, 10), 0), new Vector3(Util.getSqrtValue(speedX, 4, 10), -Util.getSqrtValue(speedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 5, 10), -Util.getSqrtValue(speedY, 5, 10), 0), new Vector3(Util.getSqrtValue(speedX, 6, 10), -Util.getSqrtValue(speedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 7, 10), -Util.getSqrtValue(speedY, 7, 10), 0), new Vector3(Util.getSqrtValue(speedX, 8, 10), -Util.getSqrtValue(speedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(speedX, 9, 10), -Util.getSqrtValue(speedY, 9, 10), 0), new Vector3(Util.getSqrtValue(speedX, 10, 10), -Util.getSqrtValue(speedY, 10, 10), 0)
        };

    /// <summary>
    /// Twenty offsets: ten with positive y for i rising from 1 to 10, then ten with negative y for
    /// i falling from 10 back to 1, so the second half replays the first in reverse order with y
    /// negated.
    /// </summary>
    public static Vector3[] mushroomDie = new Vector3[] {
           new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 1, 10), Util.getSqrtValue(mushroomDieSpeedY, 1, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 2, 10), Util.getSqrtValue(mushroomDieSpeedY, 2, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 3, 10), Util.getSqrtValue(mushroomDieSpeedY, 3, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 4, 10), Util.getSqrtValue(mushroomDieSpeedY, 4, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 5, 10), Util.getSqrtValue(mushroomDieSpeedY, 5, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 6, 10), Util.getSqrtValue(mushroomDieSpeedY, 6, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 7, 10), Util.getSqrtValue(mushroomDieSpeedY, 7, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 8, 10), Util.getSqrtValue(mushroomDieSpeedY, 8, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 9, 10), Util.getSqrtValue(mushroomDieSpeedY, 9, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 10, 10), Util.getSqrtValue(mushroomDieSpeedY, 10, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 10, 10), -Util.getSqrtValue(mushroomDieSpeedY, 10, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 9, 10), -Util.getSqrtValue(mushroomDieSpeedY, 9, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 8, 10), -Util.getSqrtValue(mushroomDieSpeedY, 8, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 7, 10), -Util.getSqrtValue(mushroomDieSpeedY, 7, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 6, 10), -Util.getSqrtValue(mushroomDieSpeedY, 6, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 5, 10), -Util.getSqrtValue(mushroomDieSpeedY, 5, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 4, 10), -Util.getSqrtValue(mushroomDieSpeedY, 4, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 3, 10), -Util.getSqrtValue(mushroomDieSpeedY, 3, 10), 0)
            , new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 2, 10), -Util.getSqrtValue(mushroomDieSpeedY, 2, 10), 0), new Vector3(Util.getSqrtValue(mushroomDieSpeedX, 1, 10), -Util.getSqrtValue(mushroomDieSpeedY, 1, 10), 0)
        };

    /// <summary>
    /// Entry k is 0.7 divided by (10 - k), from 0.7/10 = 0.07 at index 0 to 0.7/1 = 0.7 at index 9;
    /// for example index 3 gives 0.7/7 = 0.1. In every entry x equals y and z is 0.
    /// </summary>
    public static Vector3[] blockSize = new Vector3[] {
        new Vector3(0.07f ,0.07f ,0)
        , new Vector3(0.07777777f ,0.07777777f,0)
        , new Vector3(0.0875f,0.0875f ,0)
        ,new Vector3(0.1f ,0.1f,0)
        ,new Vector3(0.11666667f ,0.11666667f,0)
        ,new Vector3(0.14f ,0.14f,0)
        ,new Vector3(0.175f ,0.175f,0)
        ,new Vector3(0.23333333f ,0.23333333f,0)
        ,new Vector3(0.35f ,0.35f,0)
        , new Vector3(0.7f ,0.7f,0)
    };

    /// <summary>
    /// Four colors, each at alpha 0.5: red, red with 0.75 blue, green and blue, at indices 0 to 3.
    /// </summary>
    public static Color[] COLOR_ARMTIME = new Color[] { new Color(1, 0, 0, 0.5f), new Color(1, 0, 0.75f, 0.5f), new Color(0, 1, 0, 0.5f), new Color(0, 0, 1, 0.5f) };

    /// <summary>
    /// Backing field for Instance; null until the first access.
    /// </summary>
    private static GRManager instance;

    private short[][] mapValue;

    /// <summary>
    /// Tag passed to every Util.print call in this class.
    /// </summary>
    private String className = "GRManager";


    /// <summary>
    /// Creates the object on the first access and returns that same object on every later call.
    /// </summary>
    public static GRManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GRManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Private, so Instance is the only way to obtain an object.
    /// </summary>
    private GRManager()
    {
    }

    public void loadGameProperty()
    {

    }  

    //读取GAMEBOARD地数据
    public void loadGameMapFile(GameBoard gameboard, string fileName)
    {
        // Expects a TextAsset resource laid out as a 16-byte header that is only logged, a 4-byte
        // column count, a 4-byte row count, then row * col 2-byte cells in row-major order, with
        // the most significant byte first in every number.
        Util.print(className, "loadGameMapFile");
        // Filled cell by cell and handed to the board only after the whole grid has parsed; if
        // anything throws first, setMapData is not called.
        short[,] arrTemp = null;
        // Running point total for the cells read, passed to setMapData as the map's score.
        int checkScore = 0;

        try
        {
            // If no resource named fileName exists or it is not a TextAsset, binAsset is null and
            // the next line throws, which lands in the catch block.
            TextAsset binAsset = (TextAsset)Resources.Load(fileName, typeof(TextAsset));
            Util.print(className, "txt::" + binAsset.bytes.Length);
            Util.print(className, "filestream success");
            MemoryStream memStream = new MemoryStream(binAsset.bytes);
            byte[] buffer = new byte[16];
            int lengthIndex = 0;
            // The header is read only to move the stream past its 16 bytes and to log them;
            // nothing from it is used later.
            lengthIndex = memStream.Read(buffer, lengthIndex, 16);
            Util.print(className, "index :" + lengthIndex + ":string:" + System.BitConverter.ToString(buffer));

            buffer = new byte[4];
            lengthIndex = memStream.Read(buffer, 0, 4);
            // File integers are big-endian, so on a little-endian host the bytes are flipped
            // before BitConverter: 00 00 00 07 becomes 07 00 00 00 and reads as 7.
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            // Number of cells per row and the bound of the inner loop below.
            int col = System.BitConverter.ToInt32(buffer, 0);
            Util.print(className, "int : {0}" + col + ":string:" + System.BitConverter.ToString(buffer));

            // Reuses the 4-byte buffer for the row count, which is parsed the same way as col.
            memStream.Read(buffer, 0, 4);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(buffer);
            }
            int row = System.BitConverter.ToInt32(buffer, 0);
            Util.print(className, "row:: "+ row);
            buffer = new byte[2];
            // Indexed [row, col] here, while setMapData below receives col before row.
            arrTemp = new short[row, col];
            // Rows in the outer loop and columns in the inner one, so the file must list one whole
            // row before the next.
            for (int rowIndex = 0; rowIndex < row; rowIndex++)
            {
                for (int colIndex = 0; colIndex < col; colIndex++)
                {
                    memStream.Read(buffer, 0, 2);
                    // Each cell's two bytes are swapped before ToInt16; for example, bytes 00 0C
                    // become 0C 00 and give 12 on a little-endian host.
                    Array.Reverse(buffer);
                    arrTemp[rowIndex, colIndex] = System.BitConverter.ToInt16(buffer, 0);

                    // Cells in the inclusive range START_BLOCK to END_BLOCK score 10 each and skip
                    // the item check.
                    if(arrTemp[rowIndex, colIndex] >= GManager.START_BLOCK && arrTemp[rowIndex, colIndex] <= GManager.END_BLOCK)
                    {
                        checkScore += 10;
                    }
                    else
                    {
                        // Other cells are scored by their offset from START_ITEM: offsets 0, 1, 3,
                        // 5 and 6 add 100, 4 and 9 add 200, 10 adds 300, and 2, 7, 8 or any offset
                        // outside 0 to 10, negative ones included, add nothing. For example, two
                        // block cells plus one cell each at START_ITEM + 4 and START_ITEM + 7
                        // total 10 + 10 + 200 + 0 = 220.
                        switch (arrTemp[rowIndex, colIndex] - GManager.START_ITEM)
                        {
                            //风车
                            case 0:
                                checkScore += 100;
                                break;
                            //白色下落块
                            case 1:
                                checkScore += 100;
                                break;
                            //白色下落块
                            case 2:
                                break;
                            //爆炸的蘑菇
                            case 3:
                                checkScore += 100;
                                break;
                            //爆炸的西瓜
                            case 4:
                                checkScore += 200;
                                break;
                            //爆炸的花
                            case 5:
                                checkScore += 100;
                                break;
                            //强制移动
                            case 6:
                                checkScore += 100;
                                break;

                            case 7:
                                break;
                            //冰
                            case 8:
                                break;
                            //爆炸的玩具
                            case 9:
                                checkScore += 200;
                                break;
                            //奖励区块
                            case 10:
                                checkScore += 300;
                                break;
                        }
                    }
                }
            }
            
            Util.print(className, "total score:::::" + checkScore);
            // Reached only when every cell parsed without an exception, passing the finished grid
            // and the total score.
            gameboard.setMapData(arrTemp, col, row, checkScore);
        }
        catch (Exception _ex)
        {
            // Failures are logged and swallowed, so the caller gets no signal and this method
            // leaves the board untouched.
            Util.print(className, "error" + _ex);
        }
    }

    //读取GAMEBOARD地数据
    public int[][] readGameStageInfo(string name)
    {
        // Always returns a 4 by 7 grid whatever was saved, and a key that was never set reads as
        // 0.
        int[][] _temp = new int[4][];
        for(int i=0;i < _temp.Length; i++)
        {
            _temp[i] = new int[7];
            for (int j = 0; j < _temp[i].Length; j++)
            {
                // The key is name followed by the two indices as text; for example, name "stage"
                // with i = 1 and j = 3 gives "stage13". Single-digit indices keep every key in
                // this grid distinct.
                _temp[i][j] = PlayerPrefs.GetInt(name + i + j, 0);
                Util.print(className, name + ":info:" + _temp[i][j]);
            }
        }

        return _temp;
    }

    /// <summary>
    /// Writes each cell of score under the same key scheme that readGameStageInfo reads.
    /// </summary>
    public void saveGameStageInfo(string name, int[][] score)
    {
        // A null or empty score, or one with a null or empty first row, writes nothing; otherwise
        // each row is written at its own length.
        if (score != null && score.Length > 0 && score[0] != null &&score[0].Length > 0)
        {
            for (int i = 0; i < score.Length; i++)
            {
                for (int j = 0; j < score[i].Length; j++)
                {
                    // Only cells within the first 4 rows and 7 columns are read back by
                    // readGameStageInfo, because that is the fixed shape it reads.
                    PlayerPrefs.SetInt(name + i + j, score[i][j]);
                }
            }
        }
    }

    /// <summary>
    /// Uses score only for its shape: each matching key is set to 0, after which readGameStageInfo
    /// returns 0 for those cells.
    /// </summary>
    public void initGameStageInfo(string name, int[][] score)
    {
        // Same guard as saveGameStageInfo, so a null or empty score clears nothing.
        if (score != null && score.Length > 0 && score[0] != null && score[0].Length > 0)
        {
            for (int i = 0; i < score.Length; i++)
            {
                for (int j = 0; j < score[i].Length; j++)
                {
                    PlayerPrefs.SetInt(name + i + j, 0);
                }
            }
        }
    }
   
}

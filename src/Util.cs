using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Shared game state and tables: the game's own time scale, the character and dialog tables read
/// once from Resources/Data, and the four ladders of the prize draw.
/// </summary>
public static class Util
{
    public static float userTimeScale = 1f;

    private static Dictionary<int, CharacterInfo> characterTable;
    private static Dictionary<int, DialogInfo> dialogTable;

    // A ladder has LadderLines vertical lines (one per slot and egg) and LadderRows rows of rungs.
    // Node (row, line) is numbered row * LadderLines + line: row 0 is the slots, row
    // LadderRows + 1 the eggs. The host lays each ladder's nodes out in this order.
    public const int LadderLines = 4;
    public const int LadderRows = 5;

    // Each rung is { row, left line }: it joins that line and the next one on that row.
    private static readonly int[][,] ladderRungs =
    {
        new int[,] { { 1, 0 }, { 2, 1 }, { 3, 2 }, { 4, 0 }, { 5, 1 } },
        new int[,] { { 1, 1 }, { 2, 0 }, { 2, 2 }, { 3, 1 }, { 4, 2 }, { 5, 0 } },
        new int[,] { { 1, 2 }, { 2, 1 }, { 3, 0 }, { 3, 2 }, { 4, 1 }, { 5, 2 } },
        new int[,] { { 1, 0 }, { 1, 2 }, { 2, 1 }, { 4, 0 }, { 4, 2 }, { 5, 1 } }
    };

    public static CharacterInfo GetCharacterInfo(int _id)
    {
        if (characterTable == null)
        {
            characterTable = new Dictionary<int, CharacterInfo>();
            foreach (string[] row in ReadTable("Data/Character"))
            {
                var info = new CharacterInfo(int.Parse(row[0]), row[1], ParseFloat(row[2]), row[3], ParseFloat(row[4]), row[5]);
                characterTable[info.ID] = info;
            }
        }
        return characterTable[_id];
    }

    public static DialogInfo GetDialogInfo(int _id)
    {
        if (dialogTable == null)
        {
            dialogTable = new Dictionary<int, DialogInfo>();
            foreach (string[] row in ReadTable("Data/Dialog"))
            {
                dialogTable[int.Parse(row[0])] = new DialogInfo(int.Parse(row[0]), row[1], row[2]);
            }
        }
        return dialogTable[_id];
    }

    /// <summary>
    /// The nodes a walk from _slot visits on ladder _ladder (1-4): the slot's node, then on every
    /// row the node it reaches and, where a rung leaves it, the node across the rung; last the egg's
    /// node.
    /// </summary>
    public static List<int> GetLadderRoute(int _ladder, int _slot)
    {
        var route = new List<int>();
        Walk(_ladder, _slot, route);
        return route;
    }

    /// <summary>The index in eggList where the walk from _slot ends.</summary>
    public static int GetLadderDestination(int _ladder, int _slot)
    {
        return Walk(_ladder, _slot, new List<int>());
    }

    private static int Walk(int _ladder, int _slot, List<int> _route)
    {
        int line = _slot;
        _route.Add(line);
        for (int row = 1; row <= LadderRows; row++)
        {
            _route.Add(row * LadderLines + line);
            if (HasRung(_ladder, row, line))
            {
                line++;
                _route.Add(row * LadderLines + line);
            }
            else if (HasRung(_ladder, row, line - 1))
            {
                line--;
                _route.Add(row * LadderLines + line);
            }
        }
        _route.Add((LadderRows + 1) * LadderLines + line);
        return line;
    }

    private static bool HasRung(int _ladder, int _row, int _leftLine)
    {
        int[,] rungs = ladderRungs[_ladder - 1];
        for (int i = 0; i < rungs.GetLength(0); i++)
        {
            if (rungs[i, 0] == _row && rungs[i, 1] == _leftLine)
                return true;
        }
        return false;
    }

    // Comma-separated rows under a header line.
    private static List<string[]> ReadTable(string _path)
    {
        var rows = new List<string[]>();
        string[] lines = Resources.Load<TextAsset>(_path).text.Split('\n');
        for (int i = 1; i < lines.Length; i++)
        {
            if (lines[i].Trim().Length > 0)
                rows.Add(lines[i].Trim().Split(','));
        }
        return rows;
    }

    private static float ParseFloat(string _text)
    {
        return float.Parse(_text, CultureInfo.InvariantCulture);
    }
}

using System;
using System.Collections.Generic;

/// <summary>
/// Best coins and best stars per level (index 0, 1 and 2 for Level1 to Level3), and when it was saved.
/// </summary>
[Serializable]
public class SaveData
{
    public List<int> List_HighScore;
    public List<int> List_Star;
    public DateTime date;
}

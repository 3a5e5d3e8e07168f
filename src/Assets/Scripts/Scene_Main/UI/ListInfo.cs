/// <summary>
/// Plain value rows: a rank entry, and an item name with its LANGUAGE.
/// </summary>
public struct RANK_INFO
{
    public int _rank;
    public string _name;
    public float _score;
}

public struct ITEM_INFO
{
    public string _name;
    public LANGUAGE _Lang;
}

/// <summary>
/// Four structs with no fields; as shown they carry no data.
/// </summary>
public struct MapData
{
}

public struct BlankData
{
}

public struct BlockData
{
}

public struct ObjectCntData
{
}

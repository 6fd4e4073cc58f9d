/// <summary>
/// Callback shapes: one with no arguments, and one handed a JsonToObj.
/// </summary>
public delegate void AlertCallBack();

public delegate void JTOCallback(JsonToObj jsonToObj);

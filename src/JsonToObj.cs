/*
 * Turns JSON text into typed data objects through ReadFileTool.JsonToClass, in one of two ways.
 * The two-argument constructor parses at once into the single public field picked by a type tag
 * and leaves the other fields null. The one-argument constructor only stores the text, and the
 * JsonTo methods parse it again on every call. IsJsonNull lets callers check for missing text
 * before they parse.
 */
using System;

public class JsonToObj {
    public RecordUserOperationResult operationResultInfo;
    public HotPointListInfo hotPointListInfo;
    public PriceListInfo priceListInfo;
    public AdvertiseListInfo advertiseListInfo;
    public EvaluateListInfo evaluateListInfo;
    public InitInfo initInfo;
    public SetID setid;

    private string json;
    public bool IsJsonNull
    {
        // True for both a null and an empty string.
        get  { return json == null || json.Equals(string.Empty); }
    }
    public JsonToObj(string json)
    {
        this.json = json;

    }
    /// <summary>
    /// The tag must match a case label exactly as written, including case. An unmatched tag leaves
    /// every field null. The json field is not set here, so IsJsonNull is true for instances built
    /// this way.
    /// </summary>
    public JsonToObj(string jsonText,string type)
    {
        switch (type)
        {
            case "Init":
                initInfo = ReadFileTool.JsonToClass<InitInfo>(jsonText);
                break;
            case "Opertation":
                operationResultInfo = ReadFileTool.JsonToClass<RecordUserOperationResult>(jsonText);
                break;
            case "setid":
                setid = ReadFileTool.JsonToClass<SetID>(jsonText);
                break;
            case "HotPointList":
                hotPointListInfo = ReadFileTool.JsonToClass<HotPointListInfo>(jsonText);
                break;
            case "PriceList":
                priceListInfo = ReadFileTool.JsonToClass<PriceListInfo>(jsonText);
                break;
            case "AdvertiseList":
                advertiseListInfo = ReadFileTool.JsonToClass<AdvertiseListInfo>(jsonText);
                break;
            case "EvaluateList":
                evaluateListInfo = ReadFileTool.JsonToClass<EvaluateListInfo>(jsonText);
                break;

        }

    }
    /// <summary>
    /// 生成为Form类型
    /// </summary>
    /// <returns></returns>
    public Form JsonToForm() {
        return ReadFileTool.JsonToClass<Form>(json);
    }
    public RecordUserOperationResult JsonToRecordUserOperation()
    {
        return ReadFileTool.JsonToClass<RecordUserOperationResult>(json);
    }
    /// <summary>
    /// 生成为Location类型
    /// </summary>
    /// <returns></returns>
    public Location JsonToLocation()
    {
        return ReadFileTool.JsonToClass<Location>(json);
    }
    /// <summary>
    /// 生成为4SSSInfo类型
    /// </summary>
    /// <returns></returns>
    public SSSSInfo[] JsonTo4S()
    {
        // Parses the whole text as an Agency and keeps only its dealers. JsonToCarInfo parses the
        // same text again for cars, so asking for both parses twice.
        return ReadFileTool.JsonToClass<Agency>(json).dealers;

    }
    public CarInfo[] JsonToCarInfo()
    {
        return ReadFileTool.JsonToClass<Agency>(json).cars;
    }
}

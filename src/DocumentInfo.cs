/// <summary>
/// One text of the media's Documents.xml: a heading and its content.
/// </summary>
public class DocumentInfo
{
    public string Head;
    public string Content;

    public DocumentInfo(string head, string content)
    {
        Head = head;
        Content = content;
    }
}

/// <summary>
/// The media's Permission.xml: "1" opens the test-drive form or the dealer page.
/// </summary>
public class Permission
{
    public string testDrive;
    public string agency;
}

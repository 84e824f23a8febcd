
//ArrayUtil.getNodeObjectで名前から探すノード
public class NodeObject {
	
	/// <summary>
	/// The name ArrayUtil.getNodeObject matches; with no match the tests get null.
	/// </summary>
	public string objectName{ set; get; }
}

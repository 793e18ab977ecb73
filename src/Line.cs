using UnityEngine.UI;

/// <summary>
/// 画Text元素所使用的线
/// </summary>
/// 
public class Line
{

    /// <summary>
    /// 起始点
    /// </summary>
    private int _startVertexIndex;

    /// <summary>
    /// 终点
    /// </summary>
    private int _endVertexIndex;
    /// <summary>
    ///线共渲染的顶点数
    /// </summary>
    private int _vertexCount;

    /// <summary>
    /// 构造函数
    /// </summary>
    /// <param name="startVertexIndex">行的起始顶点索引</param>
    /// <param name="length">该行字符串长度</param>
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        // Every character takes six vertices, two triangles; a line of 3 characters starting at 12
        // ends at 12 + 18 - 1 = 29.
        _endVertexIndex = (length) * 6 - 1 + startVertexIndex;
        _vertexCount = (length) * 6;
    }
    /// <summary>
    /// 当前行在整个文本中第一个字符的顶点索引
    /// </summary>
    public int StartVertexIndex
    {
        get
        {
            return this._startVertexIndex;
        }
    }
    /// <summary>
    /// 当前行在整个文本中最后一个字符的顶点索引
    /// </summary>
    public int EndVertexIndex
    {
        get
        {
            return this._endVertexIndex;
        }
    }

    /// <summary>
    /// 线共渲染的顶点数
    /// </summary>
    public int VertexCount
    {
        get
        {
            return _vertexCount;
        }
    }

}

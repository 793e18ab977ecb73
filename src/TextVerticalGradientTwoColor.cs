/*
 * Gives each character of a UI Text a vertical two-colour gradient. ModifyMesh copies the helper's
 * triangle stream, ModifyVertices recolours it one six-vertex quad at a time, and then the helper
 * is cleared and rebuilt from the changed stream.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 描述:文本字体渐变效果 通过上色  挂载Text上
/// </summary>
[RequireComponent(typeof(Text))]
public class TextVerticalGradientTwoColor : BaseMeshEffect
{

    /// <summary>
    /// 顶部颜色
    /// </summary>
    public Color colorTop = Color.red;
    /// <summary>
    /// 底部颜色
    /// </summary>
    public Color colorBottom = Color.green;

    protected TextVerticalGradientTwoColor()
    {
    }

    /// <summary>
    /// 生成顶点
    /// </summary>
    /// <param name="verts"></param>
    private void ModifyVertices(List<UIVertex> verts)
    {
        //遍历所有的顶点，找到对应的字符渲染 设置给他相应的颜色
        for (int i = 0; i < verts.Count; i += 6)
        {
            //通过索引给字符的六个顶点赋值对应的颜色
            setColor(verts, i, colorTop);
            // In the stream order 0,1,2,2,3,0 of a text quad, slots 0, 1 and 5 hold its top
            // vertices and slots 2, 3 and 4 hold its bottom ones, so the colours split by height.
            setColor(verts, i + 1, colorTop);

            setColor(verts, i + 2, colorBottom);
            setColor(verts, i + 3, colorBottom);

            setColor(verts, i + 4, colorBottom);
            setColor(verts, i + 5, colorTop);
        }
    }
    private static void setColor(List<UIVertex> verts, int index, Color32 c)
    {
        // UIVertex is a struct, so the copy is changed and then stored back into the list.
        UIVertex v = verts[index];
        v.color = c;
        verts[index] = v;
    }

    /// <summary>
    /// 修改顶点
    /// </summary>
    /// <param name="vh"></param>
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!this.IsActive())
        {
            return;
        }

        //UI组件的所有顶点信息
        List<UIVertex> verts = new List<UIVertex>(vh.currentVertCount);
        vh.GetUIVertexStream(verts);
        ModifyVertices(verts);
        vh.Clear();
        vh.AddUIVertexTriangleStream(verts);
    }
}

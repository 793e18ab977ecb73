/*
 * Spaces out the characters of the Text on the same object by moving mesh vertices to the right.
 * The text is split at newlines into Line spans of six stream vertices per character, and every
 * character after the first in its line moves by its index in the line times _textSpacing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 1.0f;

    public override void ModifyMesh(VertexHelper vh)
    {
        //看看当前效果是否启用
        if (!this.IsActive() || vh.currentVertCount == 0)
            return;
        //得到Text组件
        Text _text = GetComponent<Text>();
        if (_text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        //创建List来接收所有的顶点信息
        List<UIVertex> _vertexs = new List<UIVertex>();
        //将顶点信息copy 到_vertexs里
        vh.GetUIVertexStream(_vertexs);

        //拿到vh里索引的数量
        int _vertexCount = vh.currentIndexCount;

        //获取文本中的每一行
        string[] _texts = _text.text.Split('\n');

        //创建与行数相等的行实例
        Line[] _lines = new Line[_texts.Length];
        for (int i = 0; i < _lines.Length; i++)
        {
            //实例化每一行
            if (i == 0)
            {
                _lines[i] = new Line(0, _texts[i].Length + 1);
            }
            else if (i > 0 && i < _lines.Length - 1)
            {
                _lines[i] = new Line(_lines[i - 1].EndVertexIndex + 1, _texts[i].Length + 1);
            }
            else
            {
                _lines[i] = new Line(_lines[i - 1].EndVertexIndex + 1, _texts[i].Length);
            }
        }
        //遍历每个行
        UIVertex _vertex;
        for (int i = 0; i < _lines.Length; i++)
        {
            //遍历当前行的所有字符
            for (int j = _lines[i].StartVertexIndex + 6; j <= _lines[i].EndVertexIndex; j++)
            {
                if (j >= 0 && j < _vertexs.Count)
                {
                    //得到所有的顶点信息
                    _vertex = _vertexs[j];
                    //通过修改顶点的位置来达到修改字间距的效果
                    _vertex.position += Vector3.right * ((j - _lines[i].StartVertexIndex) / 6 * _textSpacing);
                    //因为索引的移动 重新设置顶点缓冲区里每个字符所对应的顶点信息
                    _vertexs[j] = _vertex;

                    // The stream lists each quad as vertices 0,1,2,2,3,0, while the helper stores
                    // four per quad. So stream slots 0 to 2 write vertices 0 to 2, and slot 4
                    // writes vertex 3; for example, j = 10 sets vertex 7.
                    if (j % 6 <= 2)
                    {
                        vh.SetUIVertex(_vertex, j / 6 * 4 + j % 6);
                    }
                    if (j % 6 == 4)
                    {
                        vh.SetUIVertex(_vertex, j / 6 * 4 + j % 6 - 1);
                    }
                }

            }
        }
    }
}

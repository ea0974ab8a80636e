/*
 * Records where a run sits in a flat vertex list, counting six vertices for each unit of length.
 * For example, startVertexIndex 12 with length 3 gives 18 vertices, ending at index 29.
 */
using UnityEngine;
using UnityEngine.UI;
   
namespace Plugins.MobaEditor.Scripts.UIExtensions
{
    public class Line
    {
        private int _startVertexIndex;
        private int _endVertexIndex;
        private int _vertexCount;

        public Line(int startVertexIndex, int length)
        {

            this.StartVertexIndex = startVertexIndex;
            // The end index is inclusive.
            this.EndVertexIndex = length * 6 - 1 + startVertexIndex;
            this.VertexCount = length * 6;
        }

        public int StartVertexIndex
        {
            get { return _startVertexIndex; }
            private set { _startVertexIndex = value; }
        }

        public int EndVertexIndex
        {
            get { return _endVertexIndex; }
            private set { _endVertexIndex = value; }
        }

        public int VertexCount
        {
            get { return _vertexCount; }
            private set { _vertexCount = value; }
        }
    }
}

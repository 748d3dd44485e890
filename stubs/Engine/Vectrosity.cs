// Stand-in for the Vectrosity line-drawing library. The renderer is a plain stand-in: a line keeps
// its name, points, colour, width and type; Draw draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity {
	public enum LineType { Continuous, Discrete, Points }
	public enum Joins { Weld, Fill, None }

	public class VectorLine {
		public string name;
		public List<Vector3> points3;
		public Texture texture;
		public float lineWidth;
		public LineType lineType;
		public Color32 color;

		public VectorLine(string name, List<Vector3> points, float width, LineType lineType, Joins joins) : this(name, points, null, width, lineType) { }
		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType, Joins joins) : this(name, points, texture, width, lineType) { }
		public VectorLine(string name, List<Vector3> points, Texture texture, float width, LineType lineType) {
			this.name = name;
			points3 = points;
			this.texture = texture;
			lineWidth = width;
			this.lineType = lineType;
		}

		public void SetColor(Color32 c) { color = c; }
		public void Draw() { }
	}
}

/*
 * Parses a text arc description into start point, radii, rotation, flags and end point, and finds
 * the center of the ellipse that joins the two endpoints. ConvertToArcEllipse stores the rotation
 * in radians, the unit ComputeArcCenter passes to Math.Cos and Math.Sin.
 */
namespace DranoTro
{
	using SkiaSharp;
	using System;
	using System.Globalization;

	public static partial class DsnGlobal
	{
		/// <summary>
		/// Works in a frame rotated by minus rotation about the chord midpoint, finds the center
		/// there, then rotates it back.
		/// </summary>
		private static SKPoint ComputeArcCenter(SKPoint start, double radiusX, double radiusY, double rotation, bool largeArc, bool sweep, SKPoint end)
		{
			radiusX = Math.Abs(radiusX);
			radiusY = Math.Abs(radiusY);
			double rotatedX;
			double rotatedY;
			double cos;
			double sin;
			double radiusXSquared;
			double radiusYSquared;
			double lambda;
			double rotatedXSquared;
			double rotatedYSquared;
			double rotatedCenterX;
			double rotatedCenterY;
			double scale;
			double midX = (start.X + end.X) / 2.0;
			double midY = (start.Y + end.Y) / 2.0;
			cos = Math.Cos(rotation);
			sin = Math.Sin(rotation);
			// Half of start minus end, expressed in the ellipse's own axes.
			rotatedX = cos * (start.X - end.X) / 2.0 + sin * (start.Y - end.Y) / 2.0;
			rotatedY = -sin * (start.X - end.X) / 2.0 + cos * (start.Y - end.Y) / 2.0;
			// A lambda above 1 means the radii cannot span the chord; for (0,0) to (4,0), no
			// rotation, radii 1: rotatedX is -2, lambda 4, radii scale to 2, and the center
			// becomes the midpoint (2,0).
			lambda = rotatedX * rotatedX / (radiusX * radiusX) + rotatedY * rotatedY / (radiusY * radiusY);
			if (lambda > 1.0)
			{
				scale = Math.Sqrt(lambda);
				radiusX *= scale;
				radiusY *= scale;
			}
			// Of the two candidate centers, this sign picks the one matching the flag combination.
			double sign = (largeArc == sweep) ? -1.0 : 1.0;
			radiusXSquared = radiusX * radiusX;
			radiusYSquared = radiusY * radiusY;
			rotatedXSquared = rotatedX * rotatedX;
			rotatedYSquared = rotatedY * rotatedY;
			// Max keeps rounding after scaling from giving Sqrt a negative value and a NaN result.
			double coefficient = sign * Math.Sqrt(Math.Max(0.0, (radiusXSquared * radiusYSquared - radiusXSquared * rotatedYSquared - radiusYSquared * rotatedXSquared) / (radiusXSquared * rotatedYSquared + radiusYSquared * rotatedXSquared)));
			rotatedCenterX = coefficient * (radiusX * rotatedY) / radiusY;
			rotatedCenterY = -coefficient * (radiusY * rotatedX) / radiusX;
			double centerX = cos * rotatedCenterX - sin * rotatedCenterY + midX;
			double centerY = sin * rotatedCenterX + cos * rotatedCenterY + midY;
			return new SKPoint((float)centerX, (float)centerY);
		}

		private static DsnGlobal.ArcEllipse ConvertToArcEllipse(string text)
		{
			// "R" and the path's "M" are dropped and "A" becomes a separator, so the first pair
			// gives the start point and the nine values follow in that order, apart by commas or
			// spaces as the readers write them ("M x1,y1 A rx,ry 0 large 0,x2,y2").
			text = text.Replace("R", string.Empty).Replace("M", string.Empty).Replace("arc(", string.Empty).Replace('A', ',');
			// Repeated separators yield no empty entries, and only the first nine values are read.
			string[] values = text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (values.Length < 9)
			{
				throw new FormatException("Individual values invalid.");
			}
			return new DsnGlobal.ArcEllipse
			{
				StartPoint = new SKPoint(float.Parse(values[0], CultureInfo.InvariantCulture), float.Parse(values[1], CultureInfo.InvariantCulture)),
				RadiusX = float.Parse(values[2], CultureInfo.InvariantCulture),
				RadiusY = float.Parse(values[3], CultureInfo.InvariantCulture),
				XAxisRotation = float.Parse(values[4], CultureInfo.InvariantCulture) * 3.1415926535897931 / 180.0,
				LargeArcFlag = (values[5] != "0"),
				SweepFlag = (values[6] != "0"),
				EndPoint = new SKPoint(float.Parse(values[7], CultureInfo.InvariantCulture), float.Parse(values[8], CultureInfo.InvariantCulture))
			};
		}

		private sealed class ArcEllipse
		{
			public SKPoint StartPoint;

			public float RadiusX;

			public float RadiusY;

			public double XAxisRotation;

			public bool LargeArcFlag;

			public bool SweepFlag;

			public SKPoint EndPoint;

			public SKRect Box;
		}
	}
}

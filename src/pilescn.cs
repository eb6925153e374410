/*
 * Holds the fixed text lines of a static pile analysis screen. They form a title, a box for pile
 * number and analysis type, and boxed labels for vertical and horizontal pile data. After those
 * come horizontal soil constants, a vertical subgrade modulus at the pile point, and a ten-row
 * vertical soil segment table. The lines carry labels and blank fields only; no values are stored
 * here.
 */
using System;

namespace SPA {
	/// <summary>
	/// The attribute lets formatters that check for it serialize instances, and with them the
	/// public scns array.
	/// </summary>
	[Serializable()]

	public class pilescn {
		/// <summary>
		/// The field is public and not readonly, and its initializer runs per instance, so each
		/// object gets its own array. The two pile data boxes differ only in one label, Horizontal
		/// Load versus Vertical Load. Empty strings separate the sections. Segment rows keep column
		/// widths of 9, 9, 11 and 8 characters under From, To, Shear and Slip.
		/// </summary>
		public string[] scns = 
			new string[] {"Static Pile Analysis",
			"+-------------+-----+---------------+---+",
			"| Pile Number |     | Analysis Type |   |",
			"+-------------+-----+---------------+---+",
			"",
			" Pile Data - Vertical Analysis ",
			"+------------------------------------------------+",
			"| Pile Fixed at Top?    at Bottom?               |",
			"| Bot Length            Modulus, E               |",
			"| Width                 Inertia, Ix              |",
			"| Perimeter             Number of Load Steps     |",
			"| Shaft Area            Maximum Load             |",
			"| Point Area            Horizontal Load          |",
			"| Top Length            Moment at Top            |",
			"+------------------------------------------------+",
			"",
			" Pile Data - Horizontal Analysis ",
			"+------------------------------------------------+",
			"| Pile Fixed at Top?    at Bottom?               |",
			"| Bot Length            Modulus, E               |",
			"| Width                 Inertia, Ix              |",
			"| Perimeter             Number of Load Steps     |",
			"| Shaft Area            Maximum Load             |",
			"| Point Area            Vertical Load            |",
			"| Top Length            Moment at Top            |",
			"+------------------------------------------------+",
			"",
			" Horizontal Soil Data ",
			"+---------------------+",
			"| As                  |",
			"| Bs                  |",
			"| Exponent            |",
			"| Plastic Limit       |",
			"+---------------------+",
			"",
			" Vert Subgrade Modulus ",
			"+---------------------+",
			"| Pile Point          |",
			"+---------------------+",
			"",
			" Vertical Soil Data ",
			"+---+---------+---------+-----------+--------+",
			"|Seg|  From   |   To    |   Shear   |  Slip  |",
			"+---+---------+---------+-----------+--------+",
			"| 1 |         |         |           |        |",
			"| 2 |         |         |           |        |",
			"| 3 |         |         |           |        |",
			"| 4 |         |         |           |        |",
			"| 5 |         |         |           |        |",
			"| 6 |         |         |           |        |",
			"| 7 |         |         |           |        |",
			"| 8 |         |         |           |        |",
			"| 9 |         |         |           |        |",
			"|10 |         |         |           |        |",
			"+---+---------+---------+-----------+--------+",
			""};
	}
}

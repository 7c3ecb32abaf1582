/*
 * Holds the fixed point tables that BarcodeFallbackBitmapImageBuilder draws for DataMatrix and
 * PDF417. Each table is a list of polylines, and each polyline is an ordered list of integer
 * points that the builder joins with straight segments, one path per inner list. Coordinates are
 * in an abstract unit grid starting at 0. The builder divides the target size by the largest X and
 * Y it finds, so the tables carry no pixel size of their own.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Ralsalor.Printing.GridReliant.Navigator.ComponentPreRefreshServices
{
    /// <summary>
    /// The fields are public, static and shared by reference: the builder's dictionary stores these
    /// same list instances, so any code that adds, removes or reorders points changes what every
    /// later Render call draws. Keep the smallest coordinates at 0, since Render scales only by the
    /// maximum and an offset origin would leave an empty margin at the top or left. Every inner
    /// list must stay non-empty, because Render reads its first element and calls Max over it.
    /// </summary>
    public static class FallbackBarcode
    {
        /// <summary>
        /// Square table spanning 0 to 48 on both axes, with every coordinate a multiple of 4. It
        /// has eight point lists: the first is a long outline that starts at the top-left corner
        /// and ends at (0, 48), and the seven others are smaller shapes, several of them four-point
        /// squares of side 4. Because the extent is 48 by 48, Render's scale factors are width / 48
        /// and height / 48: a 96 by 96 target gives 2 on both axes, while a 96 by 48 target
        /// squashes the square to half height.
        /// </summary>
        public static List<List<Point>> DataMatrix = new List<List<Point>>
        {
            new List<Point> {new Point(0, 0), new Point(4, 0), new Point(4, 8), new Point(8, 8), new Point(8, 0), new Point(12, 0), new Point(12, 12), new Point(20, 12), new Point(20, 8), new Point(16, 8), new Point(16, 0), new Point(20, 0), new Point(20, 4), new Point(24, 4), new Point(24, 0), new Point(28, 0), new Point(28, 4), new Point(32, 4), new Point(32, 8), new Point(24, 8), new Point(24, 16), new Point(32, 16), new Point(32, 20), new Point(36, 20), new Point(36, 24), new Point(32, 24), new Point(32, 28), new Point(28, 28), new Point(28, 20), new Point(20, 20), new Point(20, 16), new Point(16, 16), new Point(16, 24), new Point(24, 24), new Point(24, 28), new Point(12, 28), new Point(12, 32), new Point(8, 32), new Point(8, 24), new Point(12, 24), new Point(12, 20), new Point(8, 20), new Point(8, 12), new Point(4, 12), new Point(4, 32), new Point(8, 32), new Point(8, 36), new Point(4, 36), new Point(4, 40), new Point(8, 40), new Point(8, 36), new Point(12, 36), new Point(12, 32), new Point(16, 32), new Point(16, 40), new Point(12, 40), new Point(12, 44), new Point(20, 44), new Point(20, 32), new Point(24, 32), new Point(24, 36), new Point(28, 36), new Point(28, 40), new Point(36, 40), new Point(36, 44), new Point(40, 44), new Point(40, 40), new Point(44, 40), new Point(44, 44), new Point(48, 44), new Point(48, 48), new Point(0, 48) },
            new List<Point> {new Point(32, 0), new Point(36, 0), new Point(36, 4), new Point(32, 4) },
            new List<Point> {new Point(40, 0), new Point(44, 0), new Point(44, 4), new Point(48, 4), new Point(48, 8), new Point(40, 8) },
            new List<Point> {new Point(36, 12), new Point(48, 12), new Point(48, 16), new Point(36, 16) },
            new List<Point> {new Point(40, 20), new Point(48, 20), new Point(48, 24), new Point(44, 24), new Point(44, 28), new Point(40, 28), new Point(40, 32), new Point(44, 32), new Point(44, 36), new Point(40, 36), new Point(40, 40), new Point(36, 40), new Point(36, 24), new Point(40, 24) },
            new List<Point> {new Point(44, 28), new Point(48, 28), new Point(48, 32), new Point(44, 32) },
            new List<Point> {new Point(28, 32), new Point(32, 32), new Point(32, 36), new Point(28, 36) },
            new List<Point> {new Point(44, 36), new Point(48, 36), new Point(48, 40), new Point(44, 40) }
        };

        /// <summary>
        /// Wide table spanning 0 to 206 on X and 0 to 48 on Y, with every coordinate even. Most
        /// lists are four-point rectangles that either run the full height from 0 to 48 or cover a
        /// band of it such as 0 to 16; the rest are longer outlines. The lists are not ordered by
        /// position, since the later entries fill in pieces at various X values. Render scales X by
        /// width / 206 and Y by height / 48: a 412 by 96 target gives 2 on both axes, while a
        /// square target compresses this table sideways.
        /// </summary>
        public static List<List<Point>> Pdf417 = new List<List<Point>>{
            new List<Point>{ new Point(0, 0), new Point(16, 0), new Point(16, 48), new Point(0, 48)},
            new List<Point>{ new Point(18, 0), new Point(20, 0), new Point(20, 48), new Point(18, 48)},
            new List<Point>{ new Point(22, 0), new Point(24, 0), new Point(24, 48), new Point(22, 48)},
            new List<Point>{ new Point(26, 0), new Point(28, 0), new Point(28, 48), new Point(26, 48)},
            new List<Point>{ new Point(34, 0), new Point(42, 0), new Point(42, 16), new Point(40, 16), new Point(40, 32), new Point(38, 32), new Point(38, 24), new Point(36, 24), new Point(36, 32), new Point(38, 32), new Point(38, 40), new Point(40, 40), new Point(40, 32), new Point(42, 32), new Point(42, 48), new Point(34, 48)},
            new List<Point>{ new Point(44, 0), new Point(46, 0), new Point(46, 16), new Point(44, 16)},
            new List<Point>{ new Point(48, 0), new Point(50, 0), new Point(50, 16), new Point(48, 16)},
            new List<Point>{ new Point(52, 0), new Point(60, 0), new Point(60, 16), new Point(62, 16), new Point(62, 40), new Point(60, 40), new Point(60, 32), new Point(54, 32), new Point(54, 24), new Point(50, 24), new Point(50, 16), new Point(58, 16), new Point(58, 8), new Point(52, 8)},
            new List<Point>{ new Point(68, 0), new Point(76, 0), new Point(76, 8), new Point(72, 8), new Point(72, 16), new Point(70, 16), new Point(70, 48), new Point(68, 48)},
            new List<Point>{ new Point(78, 0), new Point(80, 0), new Point(80, 24), new Point(78, 24), new Point(78, 32), new Point(80, 32), new Point(80, 24), new Point(84, 24), new Point(84, 8), new Point(88, 8), new Point(88, 0), new Point(96, 0), new Point(96, 16), new Point(100, 16), new Point(100, 24), new Point(98, 24), new Point(98, 32), new Point(94, 32), new Point(94, 40), new Point(88, 40), new Point(88, 32), new Point(92, 32), new Point(92, 24), new Point(94, 24), new Point(94, 8), new Point(90, 8), new Point(90, 16), new Point(86, 16), new Point(86, 24), new Point(88, 24), new Point(88, 32), new Point(86, 32), new Point(86, 48), new Point(82, 48), new Point(82, 40), new Point(84, 40), new Point(84, 32), new Point(82, 32), new Point(82, 40), new Point(80, 40), new Point(80, 48), new Point(74, 48), new Point(74, 40), new Point(72, 40), new Point(72, 32), new Point(74, 32), new Point(74, 24), new Point(76, 24), new Point(76, 16), new Point(78, 16)},
            new List<Point>{ new Point(82, 0), new Point(84, 0), new Point(84, 8), new Point(82, 8)},
            new List<Point>{ new Point(102, 0), new Point(108, 0), new Point(108, 16), new Point(104, 16), new Point(104, 24), new Point(108, 24), new Point(108, 32), new Point(106, 32), new Point(106, 48), new Point(102, 48)},
            new List<Point>{ new Point(112, 0), new Point(114, 0), new Point(114, 16), new Point(116, 16), new Point(116, 32), new Point(122, 32), new Point(122, 40), new Point(130, 40), new Point(130, 48), new Point(118, 48), new Point(118, 40), new Point(116, 40), new Point(116, 48), new Point(114, 48), new Point(114, 32), new Point(112, 32)},
            new List<Point>{ new Point(116, 0), new Point(118, 0), new Point(118, 8), new Point(116, 8)},
            new List<Point>{ new Point(122, 0), new Point(128, 0), new Point(128, 24), new Point(126, 24), new Point(126, 32), new Point(124, 32), new Point(124, 24), new Point(118, 24), new Point(118, 16), new Point(124, 16), new Point(124, 8), new Point(122, 8)},
            new List<Point>{ new Point(136, 0), new Point(144, 0), new Point(144, 8), new Point(146, 8), new Point(146, 0), new Point(148, 0), new Point(148, 16), new Point(146, 16), new Point(146, 24), new Point(152, 24), new Point(152, 32), new Point(154, 32), new Point(154, 40), new Point(158, 40), new Point(158, 32), new Point(156, 32), new Point(156, 24), new Point(154, 24), new Point(154, 0), new Point(162, 0), new Point(162, 8), new Point(164, 8), new Point(164, 16), new Point(162, 16), new Point(162, 24), new Point(164, 24), new Point(164, 32), new Point(162, 32), new Point(162, 40), new Point(160, 40), new Point(160, 48), new Point(150, 48), new Point(150, 40), new Point(148, 40), new Point(148, 32), new Point(146, 32), new Point(146, 40), new Point(144, 40), new Point(144, 16), new Point(142, 16), new Point(142, 40), new Point(144, 40), new Point(144, 48), new Point(136, 48)},
            new List<Point>{ new Point(150, 0), new Point(152, 0), new Point(152, 16), new Point(150, 16)},
            new List<Point>{ new Point(170, 0), new Point(184, 0), new Point(184, 48), new Point(170, 48)},
            new List<Point>{ new Point(186, 0), new Point(188, 0), new Point(188, 48), new Point(186, 48)},
            new List<Point>{ new Point(194, 0), new Point(196, 0), new Point(196, 48), new Point(194, 48)},
            new List<Point>{ new Point(198, 0), new Point(200, 0), new Point(200, 48), new Point(198, 48)},
            new List<Point>{ new Point(204, 0), new Point(206, 0), new Point(206, 48), new Point(204, 48)},
            new List<Point>{ new Point(132, 8), new Point(134, 8), new Point(134, 16), new Point(132, 16)},
            new List<Point>{ new Point(156, 8), new Point(156, 16), new Point(158, 16), new Point(158, 8)},
            new List<Point>{ new Point(42, 16), new Point(44, 16), new Point(44, 24), new Point(46, 24), new Point(46, 16), new Point(48, 16), new Point(48, 24), new Point(50, 24), new Point(50, 40), new Point(56, 40), new Point(56, 48), new Point(48, 48), new Point(48, 40), new Point(46, 40), new Point(46, 48), new Point(44, 48), new Point(44, 32), new Point(42, 32)},
            new List<Point>{ new Point(108, 16), new Point(110, 16), new Point(110, 24), new Point(108, 24)},
            new List<Point>{ new Point(138, 16), new Point(138, 32), new Point(140, 32), new Point(140, 16)},
            new List<Point>{ new Point(128, 24), new Point(132, 24), new Point(132, 40), new Point(130, 40), new Point(130, 32), new Point(128, 32)},
            new List<Point>{ new Point(108, 32), new Point(112, 32), new Point(112, 40), new Point(108, 40)},
            new List<Point>{ new Point(58, 40), new Point(60, 40), new Point(60, 48), new Point(58, 48)},
            new List<Point>{ new Point(94, 40), new Point(100, 40), new Point(100, 48), new Point(94, 48)},
            new List<Point>{ new Point(132, 40), new Point(134, 40), new Point(134, 48), new Point(132, 48)},
            new List<Point>{ new Point(146, 40), new Point(148, 40), new Point(148, 48), new Point(146, 48)},
            new List<Point>{ new Point(162, 40), new Point(166, 40), new Point(166, 48), new Point(162, 48)}
        };
    }
}

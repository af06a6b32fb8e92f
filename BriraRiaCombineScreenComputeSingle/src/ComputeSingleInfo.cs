/*
 * Splits a rectangle of a combined display, given in shared column and row coordinates, across the
 * physical screens it overlaps. For each screen it places, it records the inclusive column and row
 * range twice: once relative to the rectangle's own top-left corner (SubArea fields) and once
 * relative to the screen's top-left corner (Screen fields). GetLocationInfo1 cuts the rectangle
 * into a queue of pieces, and each screen, in list order, takes the piece whose top-left corner it
 * holds. GetLocationInfo tests every screen on its own, sorting it by which of the rectangle's
 * four corners it contains and then by how the rectangle's edges cross it. Both treat a screen as
 * covering ScreenX to ScreenX+ScreenWidth-1 and ScreenY to ScreenY+ScreenHeight-1. Neither keeps
 * state between calls.
 */
using Nova.Correct.Application;
using System.Collections.Generic;
using System.Drawing;

namespace BriraRia.CombineScreen.ComputeSingle
{
    /// <summary>
    /// Holds only static methods. Each result goes into a new out list, and Index is the screen's
    /// position in the input list, not its ID.
    /// </summary>
    public class ComputeSingleInfo
    {
        /// <summary>
        /// 计算拼接区域范围信息
        /// </summary>
        /// <param name="subareaInfo">要的拼接屏截布区域</param>
        /// <param name="singleScreenInfoList">物理屏列表信息</param>
        public static void GetLocationInfo1(SubAreaInfo subareaInfo, List<SingleScreenInfo> singleScreenInfoList,out List<SingleLocationInfo> locationInfoList)
        {
            // pieces works as a queue of rectangles still to be placed; only pieces[0] is ever
            // tested against a screen. New pieces are added at the end, and a piece leaves the
            // queue only when a single screen holds all of what is left of it.
            List<SubAreaInfo> pieces = new List<SubAreaInfo>();
            // The out list is always assigned, so an empty screen list or a rectangle that no
            // screen holds gives an empty list rather than null.
            locationInfoList = new List<SingleLocationInfo>();
            // A clone is taken because pieces[0] is changed as it is cut down. The caller's
            // subareaInfo keeps the original origin, which the sub-area offsets below are measured
            // from.
            pieces.Add(subareaInfo.Clone());
            // Each screen is visited once, and only against the current head piece. A screen that
            // does not hold pieces[0]'s top-left corner at its turn adds nothing, so the order of
            // the list decides which pieces get placed.
            for (int i = 0; i < singleScreenInfoList.Count; i++)
            {
                // Once every piece is placed, pieces is empty and the remaining screens are
                // skipped.
                if (pieces != null && pieces.Count > 0)
                {
                    #region 如果左上角或者右下角包含在物理屏区域中
                    // Inclusive test that the head piece's top-left corner lies on this screen;
                    // the screen's last column is ScreenX+ScreenWidth-1.
                    if (singleScreenInfoList[i].ScreenX <= pieces[0].SubStartCol && singleScreenInfoList[i].ScreenY <= pieces[0].SubStartRow && singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 >= pieces[0].SubStartCol
                    && singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 >= pieces[0].SubStartRow)////如果左上角在屏幕区域中
                    {

                        // Since the top-left corner is already on the screen, also holding the
                        // bottom-right corner means the whole remaining piece fits on this screen.
                        if (singleScreenInfoList[i].ScreenX <= pieces[0].SubStopCol && singleScreenInfoList[i].ScreenY <= pieces[0].SubStopRow && singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 >= pieces[0].SubStopCol
                         && singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 >= pieces[0].SubStopRow)//如果右下角也包含在物理屏区域中
                        {
                            SingleLocationInfo locationInfo = new SingleLocationInfo();

                            // Index is the loop position, so entries can be matched back to
                            // singleScreenInfoList even when IDs repeat.
                            locationInfo.Index = i;
                            locationInfo.Id = singleScreenInfoList[i].ID;
                            #region SubArea Location
                            // Offsets are taken from the caller's rectangle, not from pieces[0],
                            // so every entry shares one frame whose origin is the rectangle's
                            // top-left. For example, a piece starting at column 100 in a rectangle
                            // starting at column 0 gets SubAreaStartCol 100.
                            locationInfo.SubAreaStartCol = pieces[0].SubStartCol - subareaInfo.SubStartCol;
                            locationInfo.SubAreaStartRow = pieces[0].SubStartRow - subareaInfo.SubStartRow;
                            // Stop is start plus the piece's span, so the range stays inclusive: a
                            // piece over columns 100..199 gives 100 + 99 = 199.
                            locationInfo.SubAreaStopCol = locationInfo.SubAreaStartCol + (pieces[0].SubStopCol - pieces[0].SubStartCol);
                            locationInfo.SubAreaStopRow = locationInfo.SubAreaStartRow + (pieces[0].SubStopRow - pieces[0].SubStartRow);
                            #endregion

                            #region Screen Location
                            // The same piece expressed in the screen's own coordinates: for a
                            // screen at X=100 and a piece starting at column 100, this gives 0.
                            locationInfo.ScreenStartCol = pieces[0].SubStartCol - singleScreenInfoList[i].ScreenX;
                            locationInfo.ScreenStartRow = pieces[0].SubStartRow - singleScreenInfoList[i].ScreenY;
                            locationInfo.ScreenStopCol = locationInfo.ScreenStartCol + (pieces[0].SubStopCol - pieces[0].SubStartCol);
                            locationInfo.ScreenStopRow = locationInfo.ScreenStartRow + (pieces[0].SubStopRow - pieces[0].SubStartRow);
                            #endregion

                            locationInfoList.Add(locationInfo);

                            // Once this piece is placed it leaves the queue. Whatever was queued
                            // next, such as a strip left below an earlier screen, becomes the head
                            // for the following screens.
                            pieces.RemoveAt(0);
                        }
                        else
                        {

                            // The screen ends before the piece does in both directions, so it
                            // holds only the piece's top-left corner block. Example: a piece over
                            // columns 0..199 and rows 0..99 on a 100x50 screen at (0,0) takes 99 <
                            // 199 and 49 < 99, so this branch applies.
                            if (singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 < pieces[0].SubStopCol && singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 < pieces[0].SubStopRow)//如果右下角不包含在物理屏区域中
                            {
                                SingleLocationInfo locationInfo = new SingleLocationInfo();
                                #region Area Location
                                locationInfo.Id = singleScreenInfoList[i].ID;
                                locationInfo.Index = i;
                                locationInfo.SubAreaStartCol = pieces[0].SubStartCol - subareaInfo.SubStartCol;
                                locationInfo.SubAreaStartRow = pieces[0].SubStartRow - subareaInfo.SubStartRow;
                                // Width taken on the screen is the screen's last column minus the
                                // piece's first, plus one. In the example, 0+100-0 = 100 columns,
                                // so the stop column is 0 + 100 - 1 = 99.
                                locationInfo.SubAreaStopCol = locationInfo.SubAreaStartCol + (singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - pieces[0].SubStartCol) - 1;
                                // The row range is cut at the screen's bottom in the same way:
                                // 0+50-0 = 50 rows, so the stop row is 49.
                                locationInfo.SubAreaStopRow = locationInfo.SubAreaStartRow + (singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - pieces[0].SubStartRow) - 1;

                                // Screen-relative values use the same spans, so the screen side of
                                // the example is columns 0..99 and rows 0..49.
                                locationInfo.ScreenStartCol = pieces[0].SubStartCol - singleScreenInfoList[i].ScreenX;
                                locationInfo.ScreenStartRow = pieces[0].SubStartRow - singleScreenInfoList[i].ScreenY;
                                locationInfo.ScreenStopCol = locationInfo.ScreenStartCol + (singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - pieces[0].SubStartCol) - 1;
                                locationInfo.ScreenStopRow = locationInfo.ScreenStartRow + (singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - pieces[0].SubStartRow) - 1;
                                #endregion Area

                                locationInfoList.Add(locationInfo);

                                #region 将右边剩余的区块添加到结果中，同时更新当前区块的起始列坐标
                                // The strip below the screen keeps the piece's full column range
                                // and starts on the row after the screen's last row. It is added
                                // to the end of the queue, so it is only taken once pieces[0] is
                                // used up.
                                SubAreaInfo info = new SubAreaInfo();
                                info.SubStartCol = pieces[0].SubStartCol;
                                // In the example, the strip added here covers columns 0..199 and
                                // rows 50..99.
                                info.SubStartRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight;
                                info.SubStopCol = pieces[0].SubStopCol;
                                info.SubStopRow = pieces[0].SubStopRow;
                                pieces.Add(info);

                                // pieces[0] becomes the strip to the right of the screen, limited
                                // to the screen's rows, so the next screen in the list can take
                                // it.
                                pieces[0].SubStartCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth;
                                // In the example, the head piece shrinks to columns 100..199 and
                                // rows 0..49. It does not overlap the strip queued above, so no
                                // pixel is placed twice.
                                pieces[0].SubStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1;
                                #endregion
                            }
                            else
                            {
                                // This branch is reached only if the screen reaches the piece's
                                // right edge but not its bottom, so it takes the piece's full
                                // width and only its top rows. Example: for a piece over columns
                                // 0..199 and rows 0..99 on a 300x40 screen at (0,0), the entry
                                // covers columns 0..199 and rows 0..39.
                                if (singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 < pieces[0].SubStopRow)
                                {
                                    SingleLocationInfo locationInfo = new SingleLocationInfo();

                                    locationInfo.Id = singleScreenInfoList[i].ID;
                                    locationInfo.Index = i;

                                    #region  Sub Area
                                    locationInfo.SubAreaStartCol = pieces[0].SubStartCol - subareaInfo.SubStartCol;
                                    locationInfo.SubAreaStartRow = pieces[0].SubStartRow - subareaInfo.SubStartRow;
                                    // The column span is the piece's own, because the screen
                                    // reaches at least as far right as the piece.
                                    locationInfo.SubAreaStopCol = locationInfo.SubAreaStartCol + (pieces[0].SubStopCol - pieces[0].SubStartCol);
                                    // Rows end at the screen's last row: 0 + (0+40-0) - 1 = 39 in
                                    // the example.
                                    locationInfo.SubAreaStopRow = locationInfo.SubAreaStartRow + (singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - pieces[0].SubStartRow) - 1;
                                    #endregion

                                    #region Screen
                                    locationInfo.ScreenStartCol = pieces[0].SubStartCol - singleScreenInfoList[i].ScreenX;
                                    locationInfo.ScreenStartRow = pieces[0].SubStartRow - singleScreenInfoList[i].ScreenY;
                                    locationInfo.ScreenStopCol = locationInfo.ScreenStartCol + (pieces[0].SubStopCol - pieces[0].SubStartCol);
                                    locationInfo.ScreenStopRow = locationInfo.ScreenStartRow + (singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - pieces[0].SubStartRow) - 1;
                                    #endregion

                                    locationInfoList.Add(locationInfo);
                                    // The head piece keeps its columns and now starts on the row
                                    // after the screen, 40 in the example, so the next screen in
                                    // the list must hold that new top-left corner.
                                    pieces[0].SubStartRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight;
                                }
                                else
                                {
                                    // This branch is reached only if the screen reaches the
                                    // piece's bottom but not its right edge, so it takes the
                                    // piece's full height and only its left columns. Example: for
                                    // a piece over columns 0..199 and rows 0..99 on an 80x150
                                    // screen at (0,0), the entry covers columns 0..79 and rows
                                    // 0..99.
                                    SingleLocationInfo locationInfo = new SingleLocationInfo();
                                    locationInfo.Id = singleScreenInfoList[i].ID;
                                    locationInfo.Index = i;


                                    locationInfo.SubAreaStartCol = pieces[0].SubStartCol - subareaInfo.SubStartCol;
                                    locationInfo.SubAreaStartRow = pieces[0].SubStartRow - subareaInfo.SubStartRow;
                                    // Columns end at the screen's last column: 0 + (0+80-0) - 1 =
                                    // 79 in the example.
                                    locationInfo.SubAreaStopCol = locationInfo.SubAreaStartCol + (singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - pieces[0].SubStartCol) - 1;
                                    // The row span is the piece's own, because the screen reaches
                                    // at least as far down as the piece.
                                    locationInfo.SubAreaStopRow = locationInfo.SubAreaStartRow + (pieces[0].SubStopRow - pieces[0].SubStartRow);


                                    locationInfo.ScreenStartCol = pieces[0].SubStartCol - singleScreenInfoList[i].ScreenX;
                                    locationInfo.ScreenStartRow = pieces[0].SubStartRow - singleScreenInfoList[i].ScreenY;
                                    locationInfo.ScreenStopCol = locationInfo.ScreenStartCol + (singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - pieces[0].SubStartCol) - 1;
                                    locationInfo.ScreenStopRow = locationInfo.ScreenStartRow + (pieces[0].SubStopRow - pieces[0].SubStartRow);
                                    locationInfoList.Add(locationInfo);


                                    // The head piece keeps its rows and now starts on the column
                                    // after the screen, 80 in the example. No strip is queued,
                                    // because nothing of the piece is left below this screen.
                                    pieces[0].SubStartCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth;
                                }
                            }

                        }
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Inclusive containment test. A point on the screen's last column or row counts as inside,
        /// and a screen with zero or negative width or height contains no point.
        /// </summary>
        private static bool IsHasPoint(SingleScreenInfo info, Point p)
        {
            if (p.X >= info.ScreenX && p.X <= info.ScreenX + info.ScreenWidth - 1 && p.Y >= info.ScreenY && p.Y <= info.ScreenY + info.ScreenHeight - 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unlike GetLocationInfo1, the result does not depend on the order of the screens, except
        /// that a screen holding the whole rectangle ends the scan. A screen that does not overlap
        /// the rectangle matches no branch and adds nothing.
        /// </summary>
        public static void GetLocationInfo(AreaInfo subareaInfo, List<SingleScreenInfo> singleScreenInfoList, out List<SingleLocationInfo> locationInfoList)
        {
            // The corners go clockwise: p1 top-left, p2 top-right, p3 bottom-right, p4
            // bottom-left. If start does not exceed stop, the corners an axis-aligned screen holds
            // are all four, an adjacent pair, one, or none, which are the patterns tested below.
            Point p1 = new Point(subareaInfo.SubStartCol, subareaInfo.SubStartRow);
            Point p2 = new Point(subareaInfo.SubStopCol, subareaInfo.SubStartRow);
            Point p3 = new Point(subareaInfo.SubStopCol, subareaInfo.SubStopRow);
            Point p4 = new Point(subareaInfo.SubStartCol, subareaInfo.SubStopRow);
            locationInfoList = new List<SingleLocationInfo>();
            // A new SingleLocationInfo is built for every screen, but it is added only when one of
            // the branches matches.
            for (int i = 0; i < singleScreenInfoList.Count; i++)
            {
                SingleLocationInfo locationInfo = new SingleLocationInfo();
                locationInfo.Index = i;
                // The screen holds all four corners, so the entire rectangle lies on it. The
                // SubArea range is the full 0..width-1 and 0..height-1 of the rectangle.
                if (IsHasPoint(singleScreenInfoList[i], p1) && IsHasPoint(singleScreenInfoList[i], p2) && IsHasPoint(singleScreenInfoList[i], p3) && IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;

                    locationInfo.SubAreaStartCol = 0;
                    locationInfo.SubAreaStartRow = 0;
                    locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;



                    locationInfoList.Add(locationInfo);
                    // The method returns here, so later screens are never tested. Entries already
                    // added by earlier screens stay in the list.
                    return;
                }

                // Holds only the left corners, so the screen covers the rectangle's full height
                // and its left part up to the screen's right edge. Example: for a rectangle over
                // columns 50..149 and rows 20..79 on a 100x100 screen at (0,0), the entry covers
                // screen columns 50..99 and rows 20..79.
                if (IsHasPoint(singleScreenInfoList[i], p1) && !IsHasPoint(singleScreenInfoList[i], p2) && !IsHasPoint(singleScreenInfoList[i], p3) && IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                    // The screen's last column, in screen-relative terms.
                    locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                    locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;

                    locationInfo.SubAreaStartCol = 0;
                    locationInfo.SubAreaStartRow = 0;
                    // The screen's last column as an offset into the rectangle: 0+100-1-50 = 49 in
                    // the example, so the SubArea columns are 0..49.
                    locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;



                    locationInfoList.Add(locationInfo);
                    continue;
                }

                // Holds only the right corners, so the screen covers the rectangle's full height
                // and its right part from the screen's left edge. In the example above, a second
                // 100x100 screen at (100,0) gives screen columns 0..49.
                if (!IsHasPoint(singleScreenInfoList[i], p1) && IsHasPoint(singleScreenInfoList[i], p2) && IsHasPoint(singleScreenInfoList[i], p3) && !IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = 0;
                    locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;

                    // The screen's first column as an offset into the rectangle: 100 - 50 = 50, so
                    // the SubArea columns are 50..99 and continue right where the left screen
                    // stopped.
                    locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStartRow = 0;
                    locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;


                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // Holds only the top corners, so the screen covers the rectangle's full width and
                // its rows from the top down to the screen's last row.
                if (IsHasPoint(singleScreenInfoList[i], p1) && IsHasPoint(singleScreenInfoList[i], p2) && !IsHasPoint(singleScreenInfoList[i], p3) && !IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                    locationInfo.SubAreaStartCol = 0;
                    locationInfo.SubAreaStartRow = 0;
                    locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                    // The screen's last row as an offset into the rectangle's rows.
                    locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;


                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // Holds only the bottom corners, so the screen covers the rectangle's full width
                // and its rows from the screen's first row down to the rectangle's bottom.
                if (!IsHasPoint(singleScreenInfoList[i], p1) && !IsHasPoint(singleScreenInfoList[i], p2) && IsHasPoint(singleScreenInfoList[i], p3) && IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStartRow = 0;
                    locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.SubAreaStartCol = 0;
                    // The screen's first row as an offset into the rectangle's rows.
                    locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                    locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;

                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // Holds only the top-left corner, so the overlap runs from that corner to the
                // screen's bottom-right. Both stop values are limited by the screen's size.
                if (IsHasPoint(singleScreenInfoList[i], p1) && !IsHasPoint(singleScreenInfoList[i], p2) && !IsHasPoint(singleScreenInfoList[i], p3) && !IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                    locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                    locationInfo.SubAreaStartCol = 0;
                    locationInfo.SubAreaStartRow = 0;
                    locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;


                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // Holds only the top-right corner, so the overlap runs from the screen's left edge
                // to the rectangle's right edge, and from the rectangle's top to the screen's
                // bottom.
                if (!IsHasPoint(singleScreenInfoList[i], p1) && IsHasPoint(singleScreenInfoList[i], p2) && !IsHasPoint(singleScreenInfoList[i], p3) && !IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = 0;
                    locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                    locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStartRow = 0;
                    locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;

                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // Holds only the bottom-right corner, so the overlap begins at the screen's own
                // origin and ends at that corner.
                if (!IsHasPoint(singleScreenInfoList[i], p1) && !IsHasPoint(singleScreenInfoList[i], p2) && IsHasPoint(singleScreenInfoList[i], p3) && !IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = 0;
                    locationInfo.ScreenStartRow = 0;
                    locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                    locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;

                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // Holds only the bottom-left corner, so the overlap runs from the rectangle's left
                // edge to the screen's right edge, and from the screen's top to the rectangle's
                // bottom.
                if (!IsHasPoint(singleScreenInfoList[i], p1) && !IsHasPoint(singleScreenInfoList[i], p2) && !IsHasPoint(singleScreenInfoList[i], p3) && IsHasPoint(singleScreenInfoList[i], p4))
                {
                    locationInfo.Id = singleScreenInfoList[i].ID;
                    locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                    locationInfo.ScreenStartRow = 0;
                    locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                    locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;
                    locationInfo.SubAreaStartCol = 0;
                    locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                    locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                    locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;

                    locationInfoList.Add(locationInfo);
                    continue;
                }
                // No corner is on the screen, but the screen can still overlap when the
                // rectangle's edges pass through it. The sub-cases below cover a screen lying
                // inside the rectangle, a band crossing the screen, and one edge crossing it.
                if (!IsHasPoint(singleScreenInfoList[i], p1) && !IsHasPoint(singleScreenInfoList[i], p2) && !IsHasPoint(singleScreenInfoList[i], p3) && !IsHasPoint(singleScreenInfoList[i], p4))
                {
                    // The screen lies entirely inside the rectangle, so it shows itself in full,
                    // 0..width-1 and 0..height-1, placed at its offset within the rectangle.
                    if (singleScreenInfoList[i].ScreenX >= subareaInfo.SubStartCol && singleScreenInfoList[i].ScreenY >= subareaInfo.SubStartRow
                        && singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 <= subareaInfo.SubStopCol && singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 <= subareaInfo.SubStopRow)
                    {
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = 0;
                        locationInfo.ScreenStartRow = 0;
                        locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                        locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                        locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                        locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                    else if (subareaInfo.SubStartRow >= singleScreenInfoList[i].ScreenY && subareaInfo.SubStopRow <= singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1
                        && subareaInfo.SubStartCol < singleScreenInfoList[i].ScreenX && subareaInfo.SubStopCol > singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1)
                    {
                        // The rectangle's rows fall inside the screen's rows while its columns run
                        // past both sides, so the rectangle is a horizontal band across the whole
                        // screen width.
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = 0;
                        locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                        locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                        locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;

                        locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStartRow = 0;
                        locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                    else if (subareaInfo.SubStartCol >= singleScreenInfoList[i].ScreenX && subareaInfo.SubStopCol <= singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1
                        && subareaInfo.SubStartRow < singleScreenInfoList[i].ScreenY && subareaInfo.SubStopRow > singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1)
                    {
                        // The rectangle's columns fall inside the screen's columns while its rows
                        // run past both ends, so the rectangle is a vertical band across the whole
                        // screen height.
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                        locationInfo.ScreenStartRow = 0;
                        locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                        locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                        locationInfo.SubAreaStartCol = 0;
                        locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                        locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                    else if (subareaInfo.SubStartRow < singleScreenInfoList[i].ScreenY && subareaInfo.SubStopRow <= singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1
                        && subareaInfo.SubStopRow >= singleScreenInfoList[i].ScreenY && subareaInfo.SubStartCol < singleScreenInfoList[i].ScreenX && subareaInfo.SubStopCol > singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1)
                    {
                        // The rectangle starts above the screen and ends within its rows, and its
                        // columns run past both sides. Only its bottom edge crosses the screen, so
                        // the screen's rows 0 to SubStopRow-ScreenY are covered.
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = 0;
                        locationInfo.ScreenStartRow = 0;
                        locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                        locationInfo.ScreenStopRow = subareaInfo.SubStopRow - singleScreenInfoList[i].ScreenY;

                        locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                        locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = subareaInfo.SubStopRow - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                    else if (subareaInfo.SubStopRow > singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 && subareaInfo.SubStartRow <= singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1
                        && subareaInfo.SubStartRow >= singleScreenInfoList[i].ScreenY && subareaInfo.SubStartCol < singleScreenInfoList[i].ScreenX && subareaInfo.SubStopCol > singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1)
                    {
                        // The rectangle starts within the screen's rows and ends below it, and its
                        // columns run past both sides. Only its top edge crosses the screen, so
                        // the screen's rows from SubStartRow-ScreenY to the last row are covered.
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = 0;
                        locationInfo.ScreenStartRow = subareaInfo.SubStartRow - singleScreenInfoList[i].ScreenY;
                        locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                        locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                        locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStartRow = 0;
                        locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                    else if (subareaInfo.SubStartCol < singleScreenInfoList[i].ScreenX && subareaInfo.SubStopCol <= singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1
                        && subareaInfo.SubStopCol >= singleScreenInfoList[i].ScreenX && subareaInfo.SubStopRow > singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 && subareaInfo.SubStartRow < singleScreenInfoList[i].ScreenY)
                    {
                        // The rectangle starts left of the screen and ends within its columns, and
                        // its rows run past both ends. Only its right edge crosses the screen, so
                        // the screen's columns 0 to SubStopCol-ScreenX are covered.
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = 0;
                        locationInfo.ScreenStartRow = 0;
                        locationInfo.ScreenStopCol = subareaInfo.SubStopCol - singleScreenInfoList[i].ScreenX;
                        locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                        locationInfo.SubAreaStartCol = singleScreenInfoList[i].ScreenX - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                        locationInfo.SubAreaStopCol = subareaInfo.SubStopCol - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                    else if (subareaInfo.SubStopCol > singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 && subareaInfo.SubStartCol <= singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1
                        && subareaInfo.SubStartCol >= singleScreenInfoList[i].ScreenX && subareaInfo.SubStopRow > singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 && subareaInfo.SubStartRow < singleScreenInfoList[i].ScreenY)
                    {
                        // The rectangle starts within the screen's columns and ends right of it,
                        // and its rows run past both ends. Only its left edge crosses the screen,
                        // so the screen's columns from SubStartCol-ScreenX to the last column are
                        // covered.
                        locationInfo.Id = singleScreenInfoList[i].ID;
                        locationInfo.ScreenStartCol = subareaInfo.SubStartCol - singleScreenInfoList[i].ScreenX;
                        locationInfo.ScreenStartRow = 0;
                        locationInfo.ScreenStopCol = singleScreenInfoList[i].ScreenWidth - 1;
                        locationInfo.ScreenStopRow = singleScreenInfoList[i].ScreenHeight - 1;

                        locationInfo.SubAreaStartCol = 0;
                        locationInfo.SubAreaStartRow = singleScreenInfoList[i].ScreenY - subareaInfo.SubStartRow;
                        locationInfo.SubAreaStopCol = singleScreenInfoList[i].ScreenX + singleScreenInfoList[i].ScreenWidth - 1 - subareaInfo.SubStartCol;
                        locationInfo.SubAreaStopRow = singleScreenInfoList[i].ScreenY + singleScreenInfoList[i].ScreenHeight - 1 - subareaInfo.SubStartRow;

                        locationInfoList.Add(locationInfo);
                        continue;
                    }
                }
            }
        }
    }
}

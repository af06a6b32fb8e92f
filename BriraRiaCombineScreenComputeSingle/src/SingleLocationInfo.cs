/*
 * Holds one region's position in two forms: screen-level start and stop rows and columns, and
 * sub-area start and stop rows and columns, together with a string name and an integer index. Each
 * value is a get/set property backed by a private field. The class performs no calculation. It
 * does not check that start values stay at or below stop values, so keeping the bounds consistent
 * is left to whoever fills it.
 */
using System;

namespace BriraRia.CombineScreen.ComputeSingle
{
    /// <summary>
    /// 定义：存储坐位信息,存储绝对坐标信息，区块、相同类型区域的集合
    /// </summary>
    public class SingleLocationInfo
    {
        /// <summary>
        /// Has no initializer, so Id reads as null until it is assigned.
        /// </summary>
        private string _id;
        /// <summary>
        /// The four screen bounds have no initializers and so take the int default of 0, the same
        /// starting value the sub-area fields set explicitly.
        /// </summary>
        private int _screenStartRow;
        private int _screenStartCol;
        private int _screenStopRow;
        private int _screenStopCol;
        /// <summary>
        /// The sub-area bounds form a second rectangle; nothing in this class relates them to the
        /// screen bounds.
        /// </summary>
        private int _subAreaStartRow = 0;
        private int _subAreaStartCol = 0;
        private int _subAreaStopRow = 0;
        private int _subAreaStopCol = 0;
        /// <summary>
        /// Defaults to 0, so a fresh instance cannot be told apart from one explicitly given index
        /// 0.
        /// </summary>
        private int _index = 0;
        /// <summary>
        /// 区域名称
        /// </summary>
        public string Id { get => _id; set => _id = value; }
        /// <summary>
        /// 区域起始行，其值从0开始计算
        /// </summary>
        public int ScreenStartRow { get => _screenStartRow; set => _screenStartRow = value; }
        /// <summary>
        /// 区域起始列,其值从0开始计算
        /// </summary>
        public int ScreenStartCol { get => _screenStartCol; set => _screenStartCol = value; }
        /// <summary>
        /// 区域终止行,其值从0开始计算
        /// </summary>
        public int ScreenStopRow { get => _screenStopRow; set => _screenStopRow = value; }
        /// <summary>
        /// 区域终止列,其值从0开始计算
        /// </summary>
        public int ScreenStopCol { get => _screenStopCol; set => _screenStopCol = value; }
        /// <summary>
        /// 区域起始行，其值从0开始计算
        /// </summary>
        public int SubAreaStartRow { get => _subAreaStartRow; set => _subAreaStartRow = value; }
        /// <summary>
        /// 区域起始列,其值从0开始计算
        /// </summary>
        public int SubAreaStartCol { get => _subAreaStartCol; set => _subAreaStartCol = value; }
        /// <summary>
        /// 区域终止行,其值从0开始计算
        /// </summary>
        public int SubAreaStopRow { get => _subAreaStopRow; set => _subAreaStopRow = value; }
        /// <summary>
        /// 区域终止列,其值从0开始计算
        /// </summary>
        public int SubAreaStopCol { get => _subAreaStopCol; set => _subAreaStopCol = value; }
        /// <summary>
        /// 索引
        /// </summary>
        public int Index { get => _index; set => _index = value; }
    }
}

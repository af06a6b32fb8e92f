/*
 * Compares a measured set of red, green and blue primaries with a target set to decide whether the
 * target can be reached. ComputeCoefByMesAndTarget turns each set's chromaticity x, y and
 * luminance into a 3x3 XYZ matrix with one row per primary. It returns the transpose of target
 * times measured-inverse, or null on any exception. CheckTargetIsOk calls it and tests each row
 * sum of that result against 1.01, reporting the first failing channel in red, green, blue order.
 */
using Matrix;
using Nova.Control.Correct.AdjustmentTarget;
using Nova.Correct.ComputeCommon;
using Nova.Correct.Base;
using System;
using System.Diagnostics;

namespace Nova.Control.Correct.AdjustmentTarget
{
    public class CheckTarget
    {
        /// <summary>
        /// When mes equals target, target times measured-inverse is the identity, so the result is
        /// the identity and every row sums to 1.
        /// </summary>
        public static MatrixEx.Matrix ComputeCoefByMesAndTarget(TargetGamutInfo mes, TargetGamutInfo target)
        {
         
            try
            {
                MatrixEx.Matrix result;        //RGB到XYZ合成的系数矩阵（result矩阵）:RGB基色下的色度坐标（A矩阵）和RGB辅色下的色度坐标（B矩阵）
                MatrixEx.MatrixOperation pMatrOperate = new MatrixEx.MatrixOperation();
                double lumOverCy = 0.0;
                #region  create target matrix
                MatrixEx.Matrix Matr_Devicespace_target = new MatrixEx.Matrix(3, 3);//设备空间的矩阵
                //R-XYZ
                lumOverCy = target.RLum / target.RCy;
                Matr_Devicespace_target[0, 0] = lumOverCy * target.RCx;
                Matr_Devicespace_target[0, 1] = lumOverCy * target.RCy;
                Matr_Devicespace_target[0, 2] = lumOverCy * (1 - target.RCx - target.RCy);
                //G-XYZ
                lumOverCy = target.GLum / target.GCy;
                Matr_Devicespace_target[1, 0] = lumOverCy * target.GCx;
                Matr_Devicespace_target[1, 1] = lumOverCy * target.GCy;
                Matr_Devicespace_target[1, 2] = lumOverCy * (1 - target.GCx - target.GCy);
                //B-XYZ
                lumOverCy = target.BLum / target.BCy;
                Matr_Devicespace_target[2, 0] = lumOverCy * target.BCx;
                Matr_Devicespace_target[2, 1] = lumOverCy * target.BCy;
                Matr_Devicespace_target[2, 2] = lumOverCy * (1 - target.BCx - target.BCy);
                #endregion

                #region  create mes matrix
                MatrixEx.Matrix Matr_Devicespace_mes = new MatrixEx.Matrix(3, 3);//测量值的坐标表

                //R-XYZ
                lumOverCy = mes.RLum / mes.RCy;
                Matr_Devicespace_mes[0, 0] = lumOverCy * mes.RCx;
                Matr_Devicespace_mes[0, 1] = lumOverCy * mes.RCy;
                Matr_Devicespace_mes[0, 2] = lumOverCy * (1 - mes.RCx - mes.RCy);
                //G-XYZ
                lumOverCy = mes.GLum / mes.GCy;
                Matr_Devicespace_mes[1, 0] = lumOverCy * mes.GCx;
                Matr_Devicespace_mes[1, 1] = lumOverCy * mes.GCy;
                Matr_Devicespace_mes[1, 2] = lumOverCy * (1 - mes.GCx - mes.GCy);
                //B-XYZ
                lumOverCy = mes.BLum / mes.BCy;
                Matr_Devicespace_mes[2, 0] = lumOverCy * mes.BCx;
                Matr_Devicespace_mes[2, 1] = lumOverCy * mes.BCy;
                Matr_Devicespace_mes[2, 2] = lumOverCy * (1 - mes.BCx - mes.BCy);

                #endregion
               MatrixEx.Matrix Matr_Devicespace_targetByMesInverse = new MatrixEx.Matrix(3, 3);
                #region    获取系数矩阵
                MatrixEx.Matrix mesInverseMatrix = new MatrixEx.Matrix(3, 3);
                // Any exception raised while inverting or multiplying reaches the catch below,
                // which returns null instead.
                mesInverseMatrix = pMatrOperate.GetInverseMartrix(Matr_Devicespace_mes);
                Matr_Devicespace_mes = null;
                // Row i of this product holds the weights of the measured primaries that reproduce
                // target primary i. After the transpose, row j holds how much of measured primary
                // j each target primary needs.
                Matr_Devicespace_targetByMesInverse = pMatrOperate.Multiply(Matr_Devicespace_target, mesInverseMatrix);
                Matr_Devicespace_target = null;
                result = pMatrOperate.GetTransportMartrix(Matr_Devicespace_targetByMesInverse); //获得（目标矩阵*测量矩阵的逆矩阵）的转置矩阵
                Matr_Devicespace_targetByMesInverse = null;
                #endregion
                return result;
            }
            catch (Exception e)
            {
                Trace.WriteLine("YL--目标值控件--异常：" + e.Message);
                return null;
            }

        }

        /// <summary>
        /// 通过测量出来则xyz的准确值与理论上的xyz
        /// </summary>
        public static bool CheckTargetIsOk(TargetGamutInfo mes, TargetGamutInfo target,out LEDColorType ledColorType)
        {
            // Yellow stays set both when the matrix is null and when every row passes, so callers
            // must tell the two apart by the return value.
            ledColorType =  LEDColorType.Yellow;
            
            float isOkValue=1.01f;
            MatrixEx.Matrix pMatr = ComputeCoefByMesAndTarget(mes, target);
            double test_value;  //分别计算上述三行 相加的值，通常为一接近	1；
            if (pMatr == null)
            {
                return false;
            }
           
          
            // This row sum is the total share of the measured red channel needed by all three
            // targets. Above 1.01, red would have to be driven more than 1% past its full output.
            test_value = pMatr[0,0] + pMatr[0,1] + pMatr[0,2];
            // Rounding to five decimals trims floating-point noise, so 1.0000000003 becomes 1.0.
            test_value = Math.Round(test_value, 5);
            if (test_value > isOkValue)
            {
                ledColorType = LEDColorType.Red;
                pMatr = null;
                return false;
            }
           
            // Green is checked only after red passes, so at most one channel is reported.
            test_value = pMatr[1, 0] + pMatr[1, 1] + pMatr[1, 2];
            test_value = Math.Round(test_value, 5);
            if (test_value > isOkValue)
            {
                ledColorType = LEDColorType.Green;
                pMatr = null;
                return false;
            }


            // Blue is reached only when red and green both passed.
            test_value = pMatr[2, 0] + pMatr[2, 1] + pMatr[2, 2];
            test_value = Math.Round(test_value, 5);

            if (test_value > isOkValue)
            {
                ledColorType = LEDColorType.Blue;
                pMatr = null;
                return false;
            }

            pMatr = null;
            return true;

        }
    }
}

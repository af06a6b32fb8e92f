// Stand-in for the matrix library (namespace Matrix, class MatrixEx) that CheckTarget calls;
// not the maker's code. It hands the work on to the MathNet.Numerics package.
using System;
using DoubleMatrix = MathNet.Numerics.LinearAlgebra.Matrix<double>;

namespace Matrix
{
    public class MatrixEx
    {
        /// <summary>
        /// A rows × cols matrix of doubles, all 0 at first.
        /// </summary>
        public class Matrix
        {
            internal DoubleMatrix Values;

            public Matrix(int rows, int cols)
            {
                Values = DoubleMatrix.Build.Dense(rows, cols);
            }

            internal Matrix(DoubleMatrix values)
            {
                Values = values;
            }

            public double this[int row, int col]
            {
                get { return Values[row, col]; }
                set { Values[row, col] = value; }
            }
        }

        public class MatrixOperation
        {
            /// <summary>
            /// Inverse of a square matrix; throws when its rows are not linearly independent.
            /// </summary>
            public Matrix GetInverseMartrix(Matrix m)
            {
                if (m.Values.Determinant() == 0)
                {
                    throw new InvalidOperationException("The matrix is singular and has no inverse.");
                }
                return new Matrix(m.Values.Inverse());
            }

            public Matrix Multiply(Matrix a, Matrix b)
            {
                return new Matrix(a.Values * b.Values);
            }

            /// <summary>
            /// Transpose.
            /// </summary>
            public Matrix GetTransportMartrix(Matrix m)
            {
                return new Matrix(m.Values.Transpose());
            }
        }
    }
}

/*
 * Wraps a two-dimensional byte array addressed as [i, j], with i along dimension 0 and j along
 * dimension 1. Get and Set return 0 or false instead of indexing past the upper bounds, and
 * GetLength reports 0 when there is no array. FlipMatrix, RotateMatrix and Normalize rewrite or
 * replace the stored array in place, while GetSubMatrix and Multiply build new instances. GetItems
 * lays a mask at an offset and pulls out the values under its positive cells, and IsEqual compares
 * both shape and contents.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Класс для хранения и обработки прямоугольной матрица целых положительных чисел
/// </summary>
public class MatrixByte {
    private byte[,] cells;

    public MatrixByte(int len_i, int len_j)
    {
        cells = new byte[len_i, len_j];
    }

    public MatrixByte (byte[,] cells)
	{
        // Keeps the given array itself, so later outside changes to it show here.
        this.cells = cells;
    }

    public bool Set(int i, int j, byte val){
        if(cells == null || i >= cells.GetLength(0) || j >= cells.GetLength(1))
        {
            return false;
        }

        cells[i, j] = val;
        return true;
    }

    public byte Get(int i, int j)
    {
        if(cells == null || i >= cells.GetLength(0) || j >= cells.GetLength(1))
        {
            return 0;
        }

        return cells[i, j];
    }

    public MatrixByte GetSubMatrix(int ni, int nj, int di, int dj)
    {
        if(cells == null) return null;
         // Accepts only blocks of positive size that lie fully inside the matrix, e.g. rows 1..2
         // of a 3-row matrix via ni=1, di=2; anything else gives null.
         if(ni < 0 || di < 1 || ni + di > cells.GetLength(0))
        {
            return null;
        }
        if(nj < 0 || dj < 1 || nj + dj > cells.GetLength(1))
        {
            return null;
        }

        byte[,] res = new byte[di, dj];
        for(int i = 0; i < di; i++)
        {
            for(int j = 0; j < dj; j++)
            {
                res[i, j] = cells[ni + i, nj + j];
            }
        }
        return new MatrixByte(res);
    }

    //Отражает матрицу по горизонтали, вертикали
    public void FlipMatrix(){
        FlipMatrix (true);
    }
    public void FlipMatrix(bool horizontal){
        if (cells != null) {
            byte[,] res = new byte[cells.GetLength (0), cells.GetLength (1)];
            
            for (int i = 0; i < cells.GetLength (0); i++) {
                for (int j = 0; j < cells.GetLength (1); j++) {

                    // With horizontal true the first index is mirrored (row 0 takes row n-1); with
                    // false the second index is mirrored.
                    int new_i = horizontal ? cells.GetLength (0) - i - 1 : i;
                    int new_j = horizontal ? j : cells.GetLength (1) - j - 1;

                    res [i, j] = cells [new_i, new_j];
                }
            }

            cells = res;
        }
    }

    //Поворачивает матрицу на 90 градусов
    public void RotateMatrix(){
        if (cells != null) {
            byte[,] res = new byte[cells.GetLength(1), cells.GetLength(0)];
            
            for (int i = 0; i < cells.GetLength (0); i++) {
                for (int j = 0; j < cells.GetLength (1); j++) {

                    // Element (i, j) moves to (j, n0-1-i), a quarter turn; a 2x3 matrix becomes
                    // 3x2, and (0,0) lands at (0,1).
                    res[j, cells.GetLength(0) - 1 - i] = cells [i, j];
                }
            }
            cells = res;
        }
    }

    //Нормализует содержимое матрицы к числам диапазона 0-1
    public void Normalize(){
        if (cells != null) {
            byte max_val = 0;
            foreach(byte value in cells)
            {
                if(value > max_val) max_val = value;
            }

            for (int i = 0; i < cells.GetLength (0); i++) {
                for (int j = 0; j < cells.GetLength (1); j++) {
                    // Takes the integer floor of each value over the maximum, so only cells equal
                    // to the maximum become 1: with max 5, a 5 becomes 1 and a 4 becomes 0.
                    byte val = (byte) Mathf.FloorToInt((float) cells [i, j] / (float) max_val);
                    cells [i, j] = val;
                }
            }
        }
    }

    //Проверяет матрицы на совпадения
    public static bool IsEqual(MatrixByte matrix1, MatrixByte matrix2){
      
        // Two null arguments also compare unequal.
        if(matrix1 == null || matrix2 == null){
            return false;
        }
      
        if(matrix1.GetLength(0) != matrix2.GetLength(0) || matrix1.GetLength(1) != matrix2.GetLength(1)){
            return false;
        }

        for(int i = 0; i < matrix1.GetLength(0); i++){
            for(int j = 0; j < matrix1.GetLength(1); j++){
                if(matrix1.Get(i, j) != matrix2.Get(i, j))
                {
                    return false;
                }
            }
        }

        return true;
    }

    public int GetLength(int rank)
    {
        if(cells == null)
        {
            return 0;
        }
        return cells.GetLength(rank);
    }

    //Перемножает 2 матрицу, возвращает результат, размер берут с минимального
    public static MatrixByte Multiply(MatrixByte matrix1, MatrixByte matrix2)
    {
        // Computes the element-wise product over the overlapping top-left region; each product is
        // cast to byte, which wraps modulo 256, so 20*20=400 is stored as 144.
        int new_x = Mathf.Min(matrix1.GetLength(0), matrix2.GetLength(0));
        int new_y = Mathf.Min(matrix1.GetLength(1), matrix2.GetLength(1));
        MatrixByte res = new MatrixByte(new_x, new_y);

        for(int i = 0; i < res.GetLength(0); i++)
        {
            for(int j = 0; j < res.GetLength(1); j++)
            {
                int val = matrix1.Get(i, j) * matrix2.Get(i, j);
                res.Set(i, j, (byte) val);
            }
        }

        return res;
    }

    /// <summary>
    /// Возвращает индекс максимального значения
    /// </summary>
    /// <returns>Index.</returns>
    public Index GetMaxValueIndex(){
        byte max_val = 0;
        Index index = new Index(0, 0);
        for(int i = 0; i < cells.GetLength(0); i++)
        {
            for(int j = 0; j < cells.GetLength(1); j++)
            {
                // The strict comparison keeps the first maximum in row-major scan order; if every
                // cell is 0 the result stays (0, 0).
                if(cells[i, j] > max_val){
                    index.i = i;
                    index.j = j;
                    max_val = cells[i, j];
                }
            }
        }
        return index;
    }

    //Возвращает количество элементов с положительным значением
    public int GetNonZeroCount()
    {
        int non_zero = 0;
        foreach(byte val in cells)
        {
            if(val > 0) non_zero++;
        }
        return non_zero;
    }

    //Возвращает элементы по маске, совпадающие с позиции ni, nj
    public byte[] GetItems(MatrixByte mask, int ni, int nj){
        return GetItems(this, mask, ni, nj);
    }

    //Возвращает элементы по маске, совпадающие с позиции ni, nj
    public static byte[] GetItems(MatrixByte matrix, MatrixByte mask, int ni, int nj){
        // The mask placed at (ni, nj) must fit inside the matrix, otherwise null is returned.
        if(matrix.GetLength(0) < mask.GetLength(0) + ni)            //Вылет по горизонтали
        {
            return null;
        }
        if(matrix.GetLength(1) < mask.GetLength(1) + nj)            //Вылет по вертикали
        {
            return null;
        }

        List<byte> res = new List<byte>();
        for(int i = 0; i < mask.GetLength(0); i++){
            for(int j = 0; j < mask.GetLength(1); j++){
                if(mask.Get(i, j) > 0)
                {
                    // Values come out in row-major mask order, one per positive mask cell, so a
                    // mask with three positive cells yields three bytes.
                    res.Add(matrix.Get(ni + i, nj + j));
                }
            }
        }

        return res.ToArray();
    }

    public new String ToString()
    {
        string result = "[";
        if(cells != null)
        {
            // The outer loop runs over the second index, so each braced line lists one j with all
            // of its i values.
            for(int j = 0; j < cells.GetLength(1); j++)
            {
                result += "{";
                for(int i = 0; i < cells.GetLength(0); i++)
                {
                    result += cells[i, j] + ",";
                }
                result += "}\n";
            }
        }

        result += "]";
        return result;
    }
}

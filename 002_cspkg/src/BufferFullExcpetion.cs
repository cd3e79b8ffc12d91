/*
 * Exception that stores a buffer's used start, used end and size as three boxed values, which
 * ToString formats with the size shown first.
 */
using System;

class BufferFullExcpetion : Exception
{
    private object[] mObjArray;
    string formatString = "CSocket buffer is full: buffer size = {2},used start = {0} used end = {1}";
    public BufferFullExcpetion(int bufferStart, int bufferEnd,int bufferSize)
    {
        mObjArray = new object[3];
        mObjArray[0] = bufferStart;
        mObjArray[1] = bufferEnd;
        mObjArray[2] = bufferSize;
    }

    public override string ToString()
    {
        return string.Format(formatString, mObjArray);
    }

}

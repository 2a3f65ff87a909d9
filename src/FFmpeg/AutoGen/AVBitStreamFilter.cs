/*
 * Unmanaged FFmpeg bitstream filter entry, chained to the next entry through a raw pointer.
 */
using System;

namespace FFmpeg.AutoGen
{
    public unsafe struct AVBitStreamFilter
    {
        public sbyte* name;

        public int priv_data_size;

        public IntPtr filter;

        public IntPtr close;

        public AVBitStreamFilter* next;
    }
}

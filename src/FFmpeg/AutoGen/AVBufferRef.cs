/*
 * Unmanaged FFmpeg buffer reference: the underlying buffer, a data pointer and its size.
 */
namespace FFmpeg.AutoGen
{
    public unsafe struct AVBufferRef
    {
        public AVBuffer* buffer;

        public sbyte* data;

        public int size;
    }
}

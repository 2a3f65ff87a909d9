/*
 * Holds a raw pointer to a list of FFmpeg pixel formats for a buffer sink.
 */
namespace FFmpeg.AutoGen
{
    public unsafe struct AVBufferSinkParams
    {
        public AVPixelFormat* pixel_fmts;
    }
}

/*
 * FFmpeg coded picture buffer properties: bitrate limits, buffer size and VBV delay.
 */
namespace FFmpeg.AutoGen
{
    public struct AVCPBProperties
    {
        public int max_bitrate;

        public int min_bitrate;

        public int avg_bitrate;

        public int buffer_size;

        public ulong vbv_delay;
    }
}

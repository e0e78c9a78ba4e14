// Stand-in for the Windows ACM MP3 codec that NAudio's Mp3FileReader decodes through: a frame
// decompressor over NLayer, the fully managed MPEG decoder, handed in to Mp3FileReader.
using NAudio.Wave;
using NLayer;

public class Mp3FrameDecompressor : IMp3FrameDecompressor
{
    private readonly MpegFrameDecoder decoder = new MpegFrameDecoder();
    private readonly FrameBits frameBits = new FrameBits();

    public Mp3FrameDecompressor(WaveFormat mp3Format)
    {
        // Decoded frames come out as 32-bit IEEE float samples at the MP3's rate and channel
        // count, whereas NAudio's ACM frame decompressor gives 16-bit PCM.
        OutputFormat = WaveFormat.CreateIeeeFloatWaveFormat(mp3Format.SampleRate, mp3Format.Channels);
    }

    public WaveFormat OutputFormat { get; private set; }

    public int DecompressFrame(Mp3Frame frame, byte[] dest, int destOffset)
    {
        frameBits.frame = frame;
        return decoder.DecodeFrame(frameBits, dest, destOffset);
    }

    public void Reset()
    {
        decoder.Reset();
    }

    /// <summary>
    /// Nothing is held here, so there is nothing to release, unlike NAudio's ACM decompressor,
    /// which closes its codec stream on Dispose.
    /// </summary>
    public void Dispose()
    {
    }

    /// <summary>NAudio's parsed frame as NLayer reads it: the header fields and a bit reader over the data after the header.</summary>
    private class FrameBits : IMpegFrame
    {
        public Mp3Frame frame;
        private int bitPosition;

        public int SampleRate { get { return frame.SampleRate; } }
        public int SampleRateIndex { get { return (frame.RawData[2] >> 2) & 3; } }
        public int FrameLength { get { return frame.FrameLength; } }
        public int BitRate { get { return frame.BitRate; } }
        public NLayer.MpegVersion Version { get { return frame.MpegVersion == NAudio.Wave.MpegVersion.Version1 ? NLayer.MpegVersion.Version1 : frame.MpegVersion == NAudio.Wave.MpegVersion.Version2 ? NLayer.MpegVersion.Version2 : NLayer.MpegVersion.Version25; } }
        public NLayer.MpegLayer Layer { get { return (NLayer.MpegLayer)(4 - ((frame.RawData[1] >> 1) & 3)); } }
        public MpegChannelMode ChannelMode { get { return (MpegChannelMode)frame.ChannelMode; } }
        public int ChannelModeExtension { get { return frame.ChannelExtension; } }
        public int SampleCount { get { return frame.SampleCount; } }
        public int BitRateIndex { get { return frame.BitRateIndex; } }
        public bool IsCopyrighted { get { return frame.Copyright; } }
        public bool HasCrc { get { return frame.CrcPresent; } }
        public bool IsCorrupted { get { return false; } }

        public void Reset()
        {
            bitPosition = HasCrc ? 48 : 32;
        }

        public int ReadBits(int bitCount)
        {
            int value = 0;
            for (int i = 0; i < bitCount; i++, bitPosition++)
            {
                int index = bitPosition >> 3;
                int bit = index < frame.RawData.Length ? (frame.RawData[index] >> (7 - (bitPosition & 7))) & 1 : 0;
                value = (value << 1) | bit;
            }
            return value;
        }
    }
}

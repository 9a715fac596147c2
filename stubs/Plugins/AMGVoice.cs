// Stands in for the AMG real-time voice SDK: keeps the channel and the microphone state; no audio.
using System;

public class AMGVoice
{
    static AMGVoice instance;

    string channel;
    bool micUp;

    public static AMGVoice GetInstance()
    {
        if (instance == null)
            instance = new AMGVoice();
        return instance;
    }

    public void AMGJoinChannel(string channel)
    {
        this.channel = channel;
    }

    public void AMGLeaveChannel()
    {
        channel = null;
        micUp = false;
    }

    /// <summary>
    /// The microphone goes up only inside a channel.
    /// </summary>
    public void AMGMicUp(Action<bool> callback)
    {
        micUp = channel != null;
        callback(micUp);
    }

    public void AMGMicDown()
    {
        micUp = false;
    }
}

namespace OggPlayer {
	/// <summary>
	/// A playable sound whose Play and Stop report whether they acted.
	/// </summary>
	internal interface IOggSound
	{
	    SoundItem Item
	    {
	        get;
	    }

	    float Volume
	    {
	        get;
	        set;
	    }

	    /// <summary>
	    /// Returns true if successfully played.
	    /// </summary>
	    bool Play();

	    /// <summary>
	    /// Returns true if successfully stopped.
	    /// </summary>
	    bool Stop();
	}
}

// Stand-in for LeanLoader (the image downloader of the asset store): there is no network, so a
// load answers once the frame's updates and coroutines have run, with a blank texture for any
// address and with an error for an empty one. The cache option changes nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LLOptions
{
	internal Action<Texture2D> onLoad;
	internal Action<string> onError;

	public LLOptions setUseCache(bool useCache)
	{
		return this;
	}

	public LLOptions setOnLoad(Action<Texture2D> onLoad)
	{
		this.onLoad = onLoad;
		return this;
	}

	public LLOptions setOnError(Action<string> onError)
	{
		this.onError = onError;
		return this;
	}
}

public static class LeanLoader
{
	public static void load(string url, LLOptions options)
	{
		if (string.IsNullOrEmpty(url))
		{
			PlayerLoop.Answer(() => { if (options.onError != null) options.onError("No address to load"); });
		}
		else
		{
			PlayerLoop.Answer(() => { if (options.onLoad != null) options.onLoad(new Texture2D(4, 4)); });
		}
	}
}

// Stand-in for uniSWF's InteractiveMovieClipBehaviour: a MovieClipBehaviour whose display objects get mouse events (sent by the caller with dispatchEvent; no hit testing).
public class InteractiveMovieClipBehaviour : MovieClipBehaviour
{
}

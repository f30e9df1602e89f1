// Stand-in for uniSWF's InteractiveMovieClipBehaviour: a MovieClipBehaviour whose display objects could get mouse events; there is no hit testing, so none are sent.
public class InteractiveMovieClipBehaviour : MovieClipBehaviour
{
}

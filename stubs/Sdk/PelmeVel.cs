// Stand-in for the same ad/rating SDK under the name the Android build uses: one implementation, ZYTools.
public class PelmeVel : ZYTools
{
}

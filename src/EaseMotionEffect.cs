/*
 * Maps a normalized time t to eased animation progress. Interpolate fixes the 0 and 1 ends, then
 * picks an easing helper by the integer style constant, passing b=0 and c=1 so results run from 0
 * to 1.
 */
using UnityEngine;

public class EaseMotionEffect {

	/// <summary>
	/// 线性.
	/// </summary>
	public static int Linear=0;
	public static int Bilinear=1;
	public static int Cubic=2;
	public static int Elastic=3;
	public static int Bounce=4;
	public static int BackAndForth=5;
	/// <summary>
	/// 迭代.
	/// </summary>
	public static int Iterative=6;

	public static float Interpolate(float t,int style,float[] param)
	{
		if(t<=0)return 0;
		if(t>=1)return 1;
		if(style==Linear)
		{
			return t;
		}
		else if(style==Bilinear)
		{
			return EaseBilinear(t,0,1,param[0]);
		}
		else if(style==Elastic)
		{
			return EaseOutElastic(t,0,1,1f,param[0]>0f?param[0]:0.5f);
		}
		else if(style==Bounce)
		{
			return EaseOutBounce(t,0,1);
		}
		else if(style==BackAndForth)
		{
			if(t<=0.5)
			{
				return t*2;
			}
			return 1-(t-0.5f)*2;
		}
		return 0;
	}
	
	public static float EaseBilinear(float t,float b,float c,float v)
	{
		// Starts with slope v and still reaches 1 at t=1, since v+(1-v)=1; v=0.5 and t=0.5 give
		// 0.375.
		float a=2*(1-v);
		return v*t+0.5f*a*t*t;
	}
	
	public static float EaseOutElastic(float t,float b,float c,float a,float p)
	{
		if(t<=0)return b;
		if(t>=1)return b+c;
		
		if(p == 0) p=0.3f;
         if(c < 0){
             a = -a;
         }else if(c == 0){
             a = 0;
         }
		 // The envelope shrinks from a at t=0 to 0 at t=1; with s=p/4 the sine starts at -1, so
		 // the default call begins near 0.
		 float s = p / 4;
 	     return (float)(a * (1d - System.Math.Sqrt(1 - (t-1)*(t-1)))*System.Math.Sin((t - s) * 2d * System.Math.PI / p) + c + b) ;
	}

	public static float EaseOutBounce(float t,float b,float c)
	{	
		if(t<=0)return b;
		if(t>=1)return b+c;
		// 121/16 makes each parabola reach c at segment edges, e.g. t=4/11 gives c, and the
		// rebounds dip to 3/4, 15/16, then 63/64 of c.
		if (t < (4d / 11d)){
         return (121f / 16f) * c * t * t + b;
     } else if (t < (8d / 11d)) {
         t -= (6f / 11f);
         return c * ((121f / 16f) * t * t + 3f/4f) + b;
     } else if (t < (10d / 11d)) {
         t -= (9f / 11f);
         return c * ((121f / 16f) * t * t + (15 / 16f)) + b;
     }
     
     t -= (10.5f / 11f);
     return c * ((121f / 16f) * t * t + (63 / 64f)) + b;
	}

	public static float Jump(float t,float speed,float gravity)
	{
		if(t<=0 || t>=1)return 0;
		return speed*t+0.5f*gravity*t*t;
	}
}

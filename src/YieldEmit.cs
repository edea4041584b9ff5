/*
 * Starts emission on the first child's legacy particle emitter one second after the object starts.
 */
using UnityEngine;

public class YieldEmit : MonoBehaviour
{
    void Start()
    {
        Invoke("YieldEmitParticle",1.0f);     //延时1s调用YieldEmitParticle函数
    }

    void YieldEmitParticle()
    {
        transform.GetChild(0).GetComponent<ParticleEmitter>().emit = true;   //开启烟雾粒子组件的播放特效
    }

    void YidleEmitParticle2()
    {
        if (Application.loadedLevelName == "EndScene")
        {
            Instantiate(gameObject,transform.position,Quaternion.identity);
        }
    }
}

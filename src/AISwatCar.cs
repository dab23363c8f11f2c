using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Штурмовой переноc
/// </summary>
[RequireComponent(typeof(Rigidbody), typeof(AudioSource), typeof(NavMeshAgent))]
public class AISwatCar : MonoBehaviour
{
    [Space(10)]
    public Transform[] Wheels;//Колесики перемещения
    Transform target;
    [Space(10)]
    public AISwat[] Swats;//Штурмовики

    [Space(10)]
    public AudioClip MotorSound;
    public AudioClip DeploySound;
    bool SetDeploy;
    Rigidbody Rigid;
    AudioSource Audio;
    NavMeshAgent Agent;
    public float Speed = 10f;
    public float DistToPosToDeploy = 1f;
    public float WheelsTorqueSpeed = 2f;

    float DistToTarget = 100f;
    // Use this for initialization
    void Start()
    {
        Rigid = GetComponent<Rigidbody>();
        Audio = GetComponent<AudioSource>();
        Agent = GetComponent<NavMeshAgent>();
    }

    // Update is called once per frame
    void Update()
    {
        if (target)
        {
            Agent.speed = Speed;
            DistToTarget = Vector3.Distance(transform.position, target.position);

            // Once within DistToPosToDeploy the car stops steering, and its agent keeps the last
            // destination it was given.
            if (DistToTarget <= DistToPosToDeploy)//Если до цели меньше или равно дистанции. То развернуть юнитов, чтобы они начали атаковать
            {
                // SetDeploy makes sure the deploy and its sound happen only once.
                if (!SetDeploy)//Проверяем установлено ли развертывание
                {
                    for (int i = 0; i < Swats.Length; i++)
                    {
                        // Empty entries are skipped, so destroyed troops do not break deployment.
                        if (Swats[i])
                        {
                            Swats[i].Deploy();
                        }
                    }

                    if (DeploySound)
                    {
                        Audio.PlayOneShot(DeploySound);
                    }

                    SetDeploy = true;//Mark the unit as deployed
                }
            }
            else
            {//Если не надо развертывать юниты
                Agent.SetDestination(target.position);//Движемся к цели

                foreach (Transform Wheel in Wheels)
                {
                    // Wheels turn by a fixed angle per frame, so their spin speed depends on the
                    // frame rate.
                    Wheel.Rotate(Vector3.right * WheelsTorqueSpeed);
                }
            }
        }
    }

    /// <summary>
    /// The car does nothing until a target is given here.
    /// </summary>
    public void setTarget(Transform target)
    {
        this.target = target;
    }
}

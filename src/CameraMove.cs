/*
 * Lets the player browse a row of cars by dragging. SortCar lays the cars out 10 units apart along
 * x from StartPos. Each Update turns a drag that began outside the UI into a per-frame speed,
 * moves the camera along x and clamps it between the first and last car. The car nearest the
 * camera becomes CurrentCar, which is enlarged, spun and reported through the callback given to
 * ChoiceInit, and the camera eases onto it once the drag dies out. NowHoverCar finds cars through
 * that 10-unit spacing, so SortCar must run before the camera moves.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    private static CameraMove _instance;
    public static CameraMove Instance
    {
        get
        {
            return _instance;
        }
    }

    #region 变量
    [HideInInspector]
    public List<Transform> cars;
    public Transform StartPos;
    [Range(0, 100)]
    public float maxSpeed;
    [Range(0, 100)]
    public float minSpeed;
    [Range(0, 15)]
    public float multipleRate;
    [Range(0, 20)]
    public float inertiaSubRate;
    [Range(0, 10)]
    public float smoothSubRate;

    private float maxPos_x;
    private float minPos_x;
    /// <summary>
    /// Callback from ChoiceInit, called with the new car's id whenever CurrentCar changes.
    /// </summary>
    private GameEvent<int> moveOn;
    private Vector2 lastPos;
    private float moveSpeed;
    /// <summary>
    /// True from a touch-down outside the UI until the coasting speed has decayed to zero.
    /// </summary>
    private bool isOffUi;
    private CarModel currentCar;
    public CarModel CurrentCar
    {
        get
        {
            return currentCar;
        }

        set
        {
	        // OnMove assigns this every frame, so the equality check keeps the callback from
	        // firing again for an unchanged car.
	        if(currentCar!=value)
	        {
		        if(currentCar!=null)
		        {
			        // The previous car gets back scale 1 and the 135 degree row rotation, undoing
			        // the spin from OnMove.
			        currentCar.transform.localScale=Vector3.one;
			        currentCar.transform.localRotation=Quaternion.Euler(0,135,0);
	        	}
		        if(value!=null)
		        {
			        currentCar=value;
			        currentCar.transform.localScale=Vector3.one*2f;
			        if(moveOn!=null)
						        {
							        moveOn(currentCar.id);
						        }
	        	}
        	}
        }
    }
    #endregion
    void Awake()
    {
        _instance = this;
    }
    internal void ChoiceInit(GameEvent<int> overCar)
    {
        moveOn = overCar;
        moveSpeed = 0;
        // If no car matches the saved id, the camera keeps its position and CurrentCar is
        // unchanged.
        for (int i = 0; i < cars.Count; i++)
        {
            if (cars[i].GetComponent<CarModel>().id == GameSave.Instance.CurrentCarId)
            {
                CurrentCar = cars[i].GetComponent<CarModel>();
                transform.position = new Vector3(cars[i].position.x, transform.position.y, transform.position.z);
            }
        }
    }

    /// <summary>
    /// 根据车辆数摆列
    /// </summary>
    public void SortCar()
    {
	    for(int i=0; i<cars.Count; i++)
	    {
		    // Example: i = 2 places the car at StartPos plus (20, 0, 0).
		    cars[i].position=StartPos.position+new Vector3(10f, 0, 0)*i;
		    cars[i].localRotation=Quaternion.Euler(0, 135, 0);
	    }

        // Reads cars[0], so at least one car is required.
        minPos_x = cars[0].position.x - 1;
        maxPos_x = cars[cars.Count - 1].position.x + 1;
    }

    void Update()
    {
        MoveOrder();
        OnMove();
    }

    private void MoveOrder()
    {
	    // A new touch-down outside the UI restarts the drag: the speed is cleared and the
	    // reference point reset.
	    if(UIManager.Instance.IsTouchDownOutUI())
	    {
		    isOffUi=true;
		    moveSpeed=0;
		    lastPos=Input.mousePosition;
	    }
	    if(isOffUi)
	    {
		    if(UIManager.Instance.IsTouchOutUI())
		    {
			    // Example: on a 1000-pixel-wide screen a 50-pixel move gives 0.05, and with
			    // maxSpeed 40 the camera moves 2 units that frame; the value is not scaled by
			    // deltaTime.
			    float value=(Input.mousePosition.x-lastPos.x)/Screen.width;
			    moveSpeed=maxSpeed*value;
			    lastPos = Input.mousePosition;
	    	}
		    else if(Mathf.Abs(moveSpeed)> Time.deltaTime)//浮动补偿效果
		    {
			    // After release the speed shrinks toward zero by deltaTime each frame, which gives
			    // a coasting effect.
			    moveSpeed-=Mathf.Sign(moveSpeed)*Time.deltaTime;
	    	}
		    else
		    {
			    moveSpeed=0;
			    isOffUi=false;
	    	}
    	}
    }

    private void OnMove()
    {
	    if(cars.Count>0)
	    {
		    if(moveSpeed>0)
		    {
			    // A positive speed moves the camera toward -x (see the move below), so only the
			    // first car's position bounds it.
			    if(transform.position.x-moveSpeed<cars[0].position.x)
			    {
				    moveSpeed=0;
				    transform.position=new Vector3(cars[0].position.x,transform.position.y,transform.position.z);
	        	}
        	}
		    if(moveSpeed<0)
		    {
			    if(transform.position.x-moveSpeed>cars[cars.Count-1].position.x)
			    {
				    moveSpeed=0;
				    transform.position=new Vector3(cars[cars.Count-1].position.x,transform.position.y,transform.position.z);
	        	}
        	}
    	}
	    CurrentCar=NowHoverCar();
	    if(Mathf.Abs(moveSpeed)>0.01f)
	    {
		    transform.position+=new Vector3(-1,0,0)*moveSpeed;
    	}
	    else
	    {
		    //缓动
		    float targetDistance=CurrentCar.transform.position.x-transform.position.x;
		    // The settle step is maxSpeed * 0.5 per second; with maxSpeed 40 that is about 0.33
		    // units at 60 fps, and a smaller gap snaps so the camera does not overshoot.
		    if(Mathf.Abs(targetDistance)>maxSpeed*0.5f*Time.deltaTime)
		    {
	    		transform.position+=new Vector3(Mathf.Sign(targetDistance),0,0)*maxSpeed*0.5f*Time.deltaTime;
	    	}
		    else
		    {
	    		transform.position=new Vector3( CurrentCar.transform.position.x,transform.position.y,transform.position.z);
		    }
    	}
		// The spin is 30 degrees per second about the car's own Y axis, and it is undone when the
		// car stops being current.
		CurrentCar.transform.Rotate(new Vector3(0,-1,0)*30*Time.deltaTime,Space.Self);
    }

    public void OpenOrCloseScene(bool isbool)
    {
        transform.parent.gameObject.SetActive(isbool);
    }

    internal CarModel NowHoverCar()
    {
        // Example: the camera is 23 units right of StartPos, 23 / 10 = 2.3 rounds to index 2.
        int id = Mathf.RoundToInt((transform.position.x - StartPos.position.x) / 10);
        return cars[id].GetComponent<CarModel>();
    }
}

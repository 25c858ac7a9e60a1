using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// FIFO over a UnityScript array, with the count kept in a separate field.
/// </summary>
[Serializable]
public class Queue
{
	public UnityScript.Lang.Array queue;  // Holds queue elements
	/// <summary>
	/// Public, so writing it directly puts it out of step with the array; Enqueue and Dequeue keep
	/// the two in step.
	/// </summary>
	public int queueLenght;               // Lenght of queue
				  
	public Queue()
	{
		queue = new UnityScript.Lang.Array();
	}
	
	//큐에 아무것도 없는가?
	public virtual bool IsEmpty()
	{
		return queueLenght == 0;
	}
	
	//큐의 사이즈
	public virtual int GetSize()
	{
		return queueLenght;
	}
	
	//맨 뒤에 넣기
	public virtual void Enqueue(object element)
	{
		queue.Add(element);
		queueLenght++;
  	}
	
	//맨 앞에서 꺼내기
	[Boo.Lang.DuckTypedAttribute()]
	public virtual object Dequeue()
	{
		object tempQueue = null;
		if(queueLenght > 0)
		{
			tempQueue = queue.Shift();		
			queueLenght--;
		}
		return tempQueue;
	}
	
	//해당 인덱스에 있는 요소 가시고 오기
	[Boo.Lang.DuckTypedAttribute()]
	public virtual object GetElement(int index)
	{
		object ret = null;
		if(index < queue.length
			&& index >= 0)
			ret = queue[index];
		return ret;
	}
	
	//해당 인덱스에 있는 요소 제거하기
	public virtual void RemoveElement(int index)
	{
		// Also lowers queueLenght, so IsEmpty and GetSize keep matching the
		// contents.
		if(index < queue.length
			&& index >= 0)
		{
			((System.Collections.CollectionBase)queue).RemoveAt(index);
			queueLenght--;
		}
	}
}

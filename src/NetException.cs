/*
 * Declares an exception type whose only state is its message.
 */
using System;

public class NetException : Exception {

	public NetException(string msg):base(msg){

	}

}

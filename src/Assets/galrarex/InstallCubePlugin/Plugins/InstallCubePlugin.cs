/*
 * Wraps a Java install plugin object built from the current Unity activity and forwards each call
 * to it by method name. Arguments pass through unchanged, and the three setConnectInfo overloads
 * map to Java calls with one, two or three arguments.
 */
using System;
using UnityEngine;

public class InstallCubePlugin : InstallCubePluginInterface {
    /// <summary>
    /// Per instance, created once in the constructor; every method uses it.
    /// </summary>
    AndroidJavaObject installCube;
    
    public InstallCubePlugin() {
        Debug.Log("InstallCubePlugin()");
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
        installCube = new AndroidJavaObject("com.galrarex.installcube.plugin.InstallCubePlugin", obj);
    }
    
    public override void setCallback(String unityObjName, String unityFuncName) {
        // The Java method name differs here: setCallback forwards to setUnityCallback.
        installCube.Call("setUnityCallback", unityObjName, unityFuncName);
    }
    
    public override void setConnectInfo(int serviceId) {
        installCube.Call("setConnectInfo", serviceId);
    }
    
    public override void setConnectInfo(int serviceId, int promotionId) {
        installCube.Call("setConnectInfo", serviceId, promotionId);
    }
    
    public override void setConnectInfo(int serviceId, int promotionId, String userId) {
        installCube.Call("setConnectInfo", serviceId, promotionId, userId);
    }
    
    public override void setUserId(String userId) {
        installCube.Call("setUserId", userId);
    }
    
    public override void allowGlobalLocale() {
        installCube.Call("allowGlobalLocale");
    }
    
    public override void setTestMode() {
        installCube.Call("setTestMode");
    }
    
    public override void connect() {
        installCube.Call("connect");
    }
}

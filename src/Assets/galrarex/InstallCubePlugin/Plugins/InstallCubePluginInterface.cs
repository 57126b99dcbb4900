/*
 * Abstract contract implemented by InstallCubePlugin, which forwards every member to a Java
 * object; setConnectInfo takes a service id alone, with a promotion id, or with both and a user
 * id.
 */
using System;

public abstract class InstallCubePluginInterface {
                        
    public abstract void setCallback(String unityObjName, String unityFuncName);
    
    public abstract void setConnectInfo(int serviceId);
    
    public abstract void setConnectInfo(int serviceId, int promotionId);

    public abstract void setConnectInfo(int serviceId, int promotionId, String userId);
    
    public abstract void setUserId(String userId);
    
    public abstract void allowGlobalLocale();
    
    public abstract void setTestMode();
    
    public abstract void connect();
}

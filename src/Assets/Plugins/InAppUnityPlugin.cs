/*
 * Bridges C# in-app purchase calls to a Java plugin object and turns the Java side's string
 * results back into typed callbacks. The constructor or GetGlobalInAppUnityPlugin builds the Java
 * object from the current Unity activity, and the iap* methods then forward to it by method name.
 * A result comes back in steps: the set* methods store pid, quantity, uid, order key and a state
 * value in static fields, then sendCallback parses the state value for the named state, passes all
 * five to the purchase callback and clears them. License and target results use their own
 * callbacks, saved when the request is made.
 */
using UnityEngine;                                                                                                                                                                            
using System;                                                                                                                                                                                   
                                                                                                                                                                                                
public class InAppUnityPlugin : DRATADEXInAppPluginInterface {                                                    

        /// <summary>
        /// Set only in Start; GetGlobalInAppUnityPlugin returns this field as it stands.
        /// </summary>
        private static InAppUnityPlugin self;
        /// <summary>
        /// Shared by every instance; the last constructor or GetGlobalInAppUnityPlugin call
        /// replaces it.
        /// </summary>
        private static IInAppCallback Icb;
        private static ILicenseCallback Ilicensecb;
        private static ISelectTargetCallback Itargetcb;

        /// <summary>
        /// Holds the last parsed product list; it is rebuilt on each GET_ITEM_LIST and is not
        /// cleared by resetSetting.
        /// </summary>
        private static ItemList[] itemList=null;
        private static ErrorStateValue errorStateValue=null;


        /// <summary>
        /// Pending result fields, filled by the set* methods before sendCallback reads them;
        /// resetSetting returns them to null or 0 after each callback.
        /// </summary>
        private static string pid;
        private static int quantity;
        private static string uid;
        private static string orderKey;
        /// <summary>
        /// Arrives as a '|'-separated string and is replaced by a parsed object (item array, string
        /// array or error object) just before the callback sees it.
        /// </summary>
        private static object stateValue=null;
        
        /// <summary>
        /// Static, so a second construction replaces the Java object used by all instances.
        /// </summary>
        private static AndroidJavaClass jc = null;
        private static AndroidJavaObject currentActivity = null;
        private static AndroidJavaObject exClass = null;

        //Android방식
        public InAppUnityPlugin(IInAppCallback IinAppCallback, bool inAppLog, string objectName){ 
                
                Icb = IinAppCallback;
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
                // The Java object gets the activity, the log flag and objectName; every later iap*
                // call goes to this object.
                exClass = new AndroidJavaObject ("com.galrarex.module.inapp.unityplugin.InAppUnityPlugin",currentActivity,inAppLog,objectName);
        }

        //iOS 방식
        public static InAppUnityPlugin GetGlobalInAppUnityPlugin(IInAppCallback IinAppCallback, bool inAppLog, string objectName) { 

                Icb = IinAppCallback;                
                jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                currentActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
                exClass = new AndroidJavaObject ("com.galrarex.module.inapp.unityplugin.InAppUnityPlugin",currentActivity,inAppLog,objectName);
                
                // Returns the instance that Start last stored rather than a new one; the Java
                // setup above still runs on each call.
                return self;

        }
            
        public override int iapInitialize(int billingTarget, string[] pids, string appid, bool useAutoLogging){
                // The int result is whatever the Java iapInitialize returns.
                return exClass.Call<int> ("iapInitialize", billingTarget, pids, appid, useAutoLogging);
        }    
        
        public override void iapUninitialize(){            
                exClass.Call ("iapUninitialize");
        } 

        public override void iapStoreStart(){            
                exClass.Call ("iapStoreStart");
        } 

        public override void iapStoreEnd(){            
                exClass.Call ("iapStoreEnd");
        } 

        public override void iapRestoreItem(string hubuid){   
                exClass.Call ("iapRestoreItem",hubuid);
        }

        public override void iapBuyItem(string pid, int quantity, string hubuid, string orderKey){
		exClass.Call ("iapBuyItem",pid,quantity,hubuid,orderKey);
        }

        public override void iapUseTestServer() {
		exClass.Call ("iapUseTestServer");
        }

       
        public override void iapBuyFinish(){
                exClass.Call ("iapBuyFinish");
        }
        
        public override int iapRequestBalance(string uid){
                return exClass.Call<int> ("iapRequestBalance",uid);
        }

        public override void iapAuthorizeLicense(ILicenseCallback licenseCallback) {
                // Stored before the Java call so that setAUTHORIZE_LICENSE_SUCCESS or
                // setAUTHORIZE_LICENSE_FAILED has a target when the result comes back.
                Ilicensecb = licenseCallback;
                exClass.Call ("iapAuthorizeLicense");
        }

        public override void iapSelectTarget(ISelectTargetCallback selectTargetCallback) {
                // Stored first for the same reason, so the setTARGETING_* methods can reach it.
                Itargetcb = selectTargetCallback;
                exClass.Call ("iapSelectTarget");
        }

        public override void setLogged(bool b) {
                exClass.Call ("setLogged",b);
        }

        public override void onActivityResumed() {
                exClass.Call ("onActivityResumed");
        }

        public override void onActivityPaused() {
                exClass.Call ("onActivityPaused");
        }


////////Java -> C# Callback//////////////////////////
////////Java -> C# Callback//////////////////////////
////////Java -> C# Callback//////////////////////////
 
        private void Start () {
                self = this;
        }

        private void setPid(string _pid) {
                pid = _pid;
        }

        /// <summary>
        /// Quantity arrives as text; null becomes -1, and a string that is not an integer makes
        /// int.Parse throw.
        /// </summary>
        private void setQuantity(string _quantity) {
                if(_quantity!=null)
                {
                        quantity = int.Parse(_quantity);
                }
                else
                {
                	quantity = -1;
                }
        	Debug.Log ("setQuantity : " + _quantity);
        }

        private void setUid(string _uid) {
                uid = _uid;
                // A null uid is stored as the text "null" so the callback gets a non-null string;
                // if setUid is not called before sendCallback, uid stays null from resetSetting.
                if(uid==null)
                {
                	uid = "null";
                }
        	Debug.Log ("setUid : " + uid);
        }

        private void setOrderKey(string _orderKey) {
                orderKey = _orderKey;
                // Same null-to-"null" rule as setUid.
                if(orderKey==null)
                {
                	orderKey = "null";
                }
        	Debug.Log ("setOrderKey : " + orderKey);
        }
        
        private void setStateValue(string _stateValue) {
                stateValue = _stateValue;
                if(stateValue==null)
                {
                	stateValue = "null";
                }
        	Debug.Log ("setStateValue : " + stateValue);        	
        } 

        /// <summary>
        /// Dispatches on the state name after the set* calls for that result. Each known branch
        /// reshapes stateValue, calls the matching IInAppCallback method with all five fields, then
        /// clears them; an unknown state only clears them.
        /// </summary>
        private void sendCallback(string state) {
                 

        	if("GET_ITEM_LIST".CompareTo(state)==0)
        	{       
                        string[] split_itemList=null;
                        // Items come as four fields each: product id, formatted string, title,
                        // description. For "a|x|T1|D1|b|y|T2|D2" the split gives 8 parts, so 2
                        // items.
                        split_itemList=((string)stateValue).Split('|');
                        
                        // Integer division gives the number of complete four-field groups.
                        itemList = new ItemList[split_itemList.Length/4];
                        
                        int pid_count=0;
                        int m=0;
                        foreach(string item in split_itemList)
                        {
                                // m counts fields, so m%4 picks which member to fill; pid_count
                                // moves to the next item only after the fourth field.
                                switch(m%4)
                                {
                                        case 0:
                                                itemList[pid_count]=new ItemList();
                                                itemList[pid_count].productID=item;
                                                m++;
                                                break;
                                        case 1:
                                                itemList[pid_count].formattedString=item;
                                                m++;
                                                break;
                                        case 2:
                                                itemList[pid_count].localizedTitle=item;
                                                m++;
                                                break;
                                        case 3:
                                                itemList[pid_count].localizedDescription=item;
                                                pid_count++;
                                                m++;
                                                break;
                                        default:
                                                break;
                                }
                        }
                        
                        // quantity is overwritten with the number of items parsed, not the value
                        // given to setQuantity.
                        quantity=pid_count;
                        stateValue=itemList;
                        if(stateValue==null)
                        {
                                stateValue = "stateValue null";
                        }

                        Icb.GET_ITEM_LIST(pid, quantity, uid, orderKey, stateValue);
                        resetSetting();                               
                        
        	}
        	else if("BUY_SUCCESS".CompareTo(state)==0) 	
        	{       
                        string[] split_buyItems=null;
                        // The purchase data is passed on as the plain array from the split, with
                        // no grouping.
                        split_buyItems=((string)stateValue).Split('|');
                        
                        stateValue=split_buyItems;
                        Icb.BUY_SUCCESS(pid, quantity, uid, orderKey, stateValue);
                        resetSetting();
        	}
        	else if("BUY_FAILED".CompareTo(state)==0)
        	{
                        string[] split_errorValue=null;
                        // Only the first three fields are used, in the order error code, error
                        // value, message; extra fields fall to default and are ignored, and
                        // missing ones leave their member unset. For "X|Y|Z" errorCode is X.
                        split_errorValue=((string)stateValue).Split('|');

                        errorStateValue=new ErrorStateValue();
                        
                        int s=0;
                        foreach(string error_msg in split_errorValue)
                        {
                                switch(s)
                                {
                                        case 0:
                                                errorStateValue.errorCode=error_msg;
                                                s++;
                                                break;
                                        case 1:
                                                errorStateValue.errorValue=error_msg;
                                                s++;
                                                break;
                                        case 2:
                                                errorStateValue.errorMsg=error_msg;
                                                s++;
                                                break;
                                        default:
                                                break;
                                }
                        }

                        stateValue=errorStateValue;
                        if(stateValue==null)
                        {
                                stateValue = "stateValue null";
                        }
                        
                        Icb.BUY_FAILED(pid, quantity, uid, orderKey, stateValue);                        
                        resetSetting(); 
        	}
        	else if("BUY_CANCELED".CompareTo(state)==0) 	
        	{      
                        // stateValue is passed unparsed: the string given to setStateValue, "null"
                        // if that was null, or null if setStateValue was not called.
                        Icb.BUY_CANCELED(pid, quantity, uid, orderKey, stateValue);  
                        resetSetting();        	        
        	}
        	else if("RESTORE_SUCCESS".CompareTo(state)==0) 	{
                        
                        string[] split_restoreItems=null;
                        // Restored items are passed as the plain split array, as for BUY_SUCCESS.
                        split_restoreItems=((string)stateValue).Split('|');

                        stateValue=split_restoreItems;

                        Icb.RESTORE_SUCCESS(pid, quantity, uid, orderKey, stateValue);
                        resetSetting();       
        	}
        	else
        	{
                        resetSetting();                       
        	}
        }
        
        /// <summary>
        /// Runs after every sendCallback so values from one result do not carry into the next;
        /// itemList and errorStateValue are left as they are.
        /// </summary>
        private void resetSetting()
        {
        	pid=null;
        	quantity=0;
        	uid=null;
        	orderKey=null;
        	stateValue=null;
        }

        private void setAUTHORIZE_LICENSE_SUCCESS(string stateValue) {
                // Passes the string unchanged; Ilicensecb must have been set by
                // iapAuthorizeLicense first.
                Ilicensecb.AUTHORIZE_LICENSE_SUCCESS(stateValue);
        }

        private void setAUTHORIZE_LICENSE_FAILED(string stateValue) {
                Ilicensecb.AUTHORIZE_LICENSE_FAILED(stateValue);
        }

        private void setTARGETING_SUCCESS(string target) {
                // The target arrives as text and is parsed to int; non-numeric text makes
                // int.Parse throw, as does the error code below.
                Itargetcb.TARGETING_SUCCESS(int.Parse(target));
        }

         private void setTARGETING_FAILED(string error) {
                Itargetcb.TARGETING_FAILED(int.Parse(error));
        }
}

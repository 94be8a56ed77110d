/*
 * Static helpers that turn raw values into display text, build identifiers and time stamps, decode
 * sign-in tokens, and answer small lookup questions about numeric container and BACnet codes.
 * Several methods wrap their work in try/catch, log the message through EtLogs and return a
 * default value (an empty string, 0, null or the input name). Some do not catch, so bad input
 * throws to the caller: UserTokenVerify, IsBacnetDropableInMelvobexOrMivono and the quote helpers.
 * UserTokenVerify relies on TokenDecode to return the token payload as JSON. GetClientId gets its
 * random part through RandomNumber, which draws from the one shared Random field.
 */
using engineeringTool.Entities;
using engineeringTool.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO.BACnet;
using System.Linq;
using System.Web.Script.Serialization;

namespace engineeringTool.BusinessL
{
    public static partial class Utilities
    {
        /// <summary>
        /// One Random for the whole process, created once when the class is initialised and used by
        /// every RandomNumber call, so successive draws continue one sequence rather than each
        /// starting from a fresh time-based seed.
        /// </summary>
        private static Random random = new Random();
        /// <summary>
        /// Returns the same constant Base64 literal on every call, with no "data:" prefix.
        /// </summary>
        public static string Green64BitsImage()
        {
            return "iVBORw0KGgoAAAANSUhEUgAAAQAAAAEACAYAAABccqhmAAAACXBIWXMAAA7EAAAOxAGVKw4bAAAS8UlEQVR4nO3dfWxdd33H8XduXeMayzIhi7LIWMZKsihkaVaVErpgQsnS51KlLZAN2vK8rNCuYwgh1PG0MqGuQgVKOyr6IChtKayh6wOrUidAgJJloYtCKCHKrCzKQpeFzEqNCd41f3zvSa5v7tO555zf7zx8XtKV7di+92vH53N+5/d05vBJJJ/6gLlVj4HKvwF0A711vmcCKANTlccx4GjV28lkSxbXunwXIB3pA0aAYWAQeDUwVPWYhx3kcZvCguAAcLDy9r+AQ8A+YC9wPIHXlYQoANKrhP3/DAPLgbMrb5cDiyqfd60HWFh51FMGxoEXKo+fAc8Du4HpyuclReboEiA1SkA/sAr4U2AUOIdTzfYsO44FwXbgJ5W3B1AgeKcA8KeEXZuPAm8EzgdWkEzTPW2ClsIYsAXYChxGgeCcAsCtLmApcBFwKXa27/FaUTqUgT3AZuA7WAthCgVC4hQAyesFVgOXYwf+CH6u37PkMPAMFgZjnBqdkJgpAJLRDZwHbACupHGnmbQ2ATwFPIhdKmiUIUYKgPh0YT30bwPW46+nPs8OAd8CHgJ2Aif8lpN9CoBogo689cD7sF57HfTJKwO7gPuAh4Ej6BKhIwqAznQBy7CD/q3AfL/lFNoxrFXwVdQqCE0BEE4fcAnwAWz4ThOp0mMaGz24A3gCTVtui/6A2zMAvB24CRvGk/TpwuZSnI/NPPwidnkw4bOotFMLoLl5wLXAh7ApuZIt+4G7gPuxfgKpcQZrfJeQSguAvwbuAa7BWgCSPa8A1mH9NDPAL7AJRlKhAJitH+vYewAbv+/3W47EZAC4GPs/fQlbuajOQjRkFejB/ji2YNeOg37LkYQsxYYOf4AN3RZ+GnbRA6ALm4//GPAoNo4v+bcSeAT4NvZ/XtjO8CIHwCB2tn8Wm6Nf2D+CgurChnS/B3yOgk7XLmIfQB/Ws/8A8GbgTL/liGfdwOuBq4D/w3Y1+p3XihwqUgughDX3HgP+Cds6SyQwjM0mfBRb01GIY6MoLYB+4IPAV4DXAHP8liMpNQdYjA0blrEJRb/1WlHC8h4AJWwvvXux4b16O+GK1OrF5g+8Afg5tgpxxmtFCclzAPQA12HDPsvRWV/CGwKuxtYZ7CKHcwfyep0ziF3n34VW6kk0A9gowSPAEnJ2zOTqh8F+nguAp7Gefg3tSRxK2JDhs9iisNxs3JqnS4A+4GbgS8CrPNci+dSP7e04D9ve/Dd+y4kuLwEwBNwN3ICmd0qyzsD2e3wttv9AplcZZv0SoASci43tryf7P49kxwXAk9hoQWb/7jJbOHZ9vx74FzSHX/wYwToHryej/U1ZvQToBjYCX8A25RTxpQe4EJsnsIOMTSPOYgD0A58A/g44y3MtImBn/1HgD4AfkqFNR7IWAHOBz2Nn/0w2uSS3gv6oIeD7ZGRT0iz1ASzAJvdcT7bqlmL5c2z2aSaWF2flQBrEVmpd7bsQkTZcht3KbNhzHS1lIQCGsV/mJZ7rEAljDbbnxCLPdTSV9gAYxn6Jo57rEOnEKHYfwyW+C2kkzQEwjA5+yb5zsRZsKkMgrQEwjA5+yY/UhkAaA2AQHfySP6kMgbQFwELsbjw6+CWPzsVObsOe6zgpTQEwHzv4L/JdiEiCVmEhkIpNadMSAHOBO9FQnxTDKDavZYHvQtIQAH3ArWiSjxTLWmzLunk+i/AdAN3AR4D3eq5DxIcrsbUt3u4+7XMxUAl4P/BpcrTHmkhIK7AVrlvxsJTYVwCUsPT7IvByLxWIpMefYKsHn8NuSOKMrwB4LfA14JVeXl0kXUrA+cA4djciZzch8dEHMIQt6/XeAyqSIr1Yf8Bqly/qOgD6sR9ypePXFcmCedjIwIirF3QZAN3Ax7BrfxGpbxl2kux38WKu+gBK2B1VPguc6eQVRbJrMXY/wm0k3CnoqgWwHLgN3bRDpB0l4G9wsCbGRQDMBe5AnX4iYfRhlwKJHjdJB0AX8FHI2N7DIumwAriFBCfKJR0AlwE3JvwaInn2buw4SkSSATAE3I6u+0Wi6MH6zxJZPpxUAHQDn8LheKZIjo0A/0ACJ9OkAuBK7AYJIhKPt1YesUoiAAax9f1a4ScSny6sVT0Y55PGHQBd2I07U30zBJGMGsb2z4jtvphxB8Ba4NqYn1NETnkvtrloLOIMgAHgM6jpL5KkXuwSuzeOJ4srAILdfWJLJhFpaA22tiayuAJgCXZtIiLJK2F9bZFvQR5HAAS9k153NxUpmCFsmn2kDsE4AmA1WuMv4sO7gaVRniBqAASbfKjjT8S9PiK2AqIGwDrggojPISKduxrbb6MjUQKgF/g4MU5KEJHQerBWeEfHYZQAuAI4L8L3i0g8rgTO6eQbOw2AHuDmCN8vIvEJ+uJCtwI6PYDXoUk/ImlyGXbr8VA6CYBudPYXSZtg+71QrYBODuJRHN+9RETaso6QIwJhA6ALuAn1/IukUTewkRDHddgAWIKljIik09sJsZV42AB4F5r1J5Jm/cD17X5xmADoJ6YliCKSqPdg04RbChMAlxDzfmQikogRbKJeS+0GQBeWKiKSDTfQRmd9uwGwDAc3KhSR2Kyijcl67QaAOv9EsqUEbGjni1pR559INq2nxeah7QTABejW3iJZNEiLS/dWAVAC3hJbOSLi2gaaHOetAqAXG/4TkWy6AruMr6tVAKwG5sdajoi4NECTk3irALgq3lpExIOGlwHNAqAH22RARLJtLTC33ieaBcAq1Psvkgc9NNi9u1kAXJNMLSLiwYX1/rFRAHShdf8iebKOOmsDGgXASOUhIvkwCKyo/cdGATDa5HMikk2nterrHeQl4M3J1yIijl1MzTHfKAC09Fckf1ZhE4NOqhcAS4GFTsoREZe6qTm51wuANU5KEREfXl/9Qb0A0PW/SH7NuqFvbQCU0F1/RPJsJVW7e9UGwBAwz2k5IuLSAHaDH+D0ADhtooCI5M7Jy4DaAFjpuBARce91wTu1AXC240JExL26LYASugQQKYJlVHYLrg6AfrQASKQIuqkc69UBsAItABIpikVwegCISDEshdkBsNhTISLi3mKYHQBDngoREfdOuwRQAIgUxxKYHQDDfuoQEQ8WAP1BAPTTYN9wEcmtRUEAqPkvUjwLgwAY9lmFiHgxXwEgUlxzgwD4Q69liIgPvUEA9HktQ0S8qB4FEJGCUQCIFJgCQKTA1AcgUmAKAJECUwCIFFgQAANNv0pEcklbgIkUmAJApMCCADjutQoR8SIIgGmvVYiIF7oEECkwBYBIgSkARAosCICy1ypExIsgAI56rUJEvAgC4IjXKkTEC7UARApMLQCRAgsC4FdeqxARL9QCECmuaQWASHEdVACIFNd4EACHvZYhIj4cCAJgHDjhsRARcWuaqkuAE1gIiEgxHKSqExBgn69KRMS5AzB7NeBeT4WIiHvjMDsAfumnDhHx4JegFoBIUe2G2QGgPgCR4ngeZgfAQbQ7sEgRHKVOJ+A0lVQQkVzbTWUXsNo9Abe7r0VEHDt5oq8NgJ84LkRE3Ptp8E5tAOxwXIiIuLcreKc2AMaBQ05LERGXpoA9wQe1AVBGrQCRPNtO1cK/ejcG+Td3tYiIY1upug9IvQB4zlkpIuLaluoP6gXAdjQhSCSPJqgZ6q8XAMeBbU7KERGXnsM6AU+qFwBl4Gkn5YiIS1uouQ9oo7sDP1P7hSKSeWO1/9AoAPah1YEieXKEOmt9GgXANNYKEJF8GMOO61kaBQCoH0AkTx6lzmV9swDYhg0biEi2HQc21/tEswA4ji4DRPJgMw1O5s0CoAw8mEg5IuJS3eY/NA8AsOR4MfZyRMSVSZq05FsFwCSwKdZyRMSlMWwPwLpaBUAZeCjWckTEpe/QZFJfqwAAmz+sSUEi2TMBPNHsC9oJgCngW7GUIyIuPU6LPrx2AgDsMuC0WUQiklpl4Ku0WNPTbgDsAb4ftSIRcWYX8KNWX9RuAEwDd0YqR0Rcuo+qvf8aaTcAAL4LvNBxOSLiyjHgm+18YZgAmATu6agcEXFpE21O4AsTAABfp8mkAhHxrow1/9va0CdsABwBvhG2IhFxZgchdvYOGwBl4C5qNhYUkdS4gzY6/wJhAwBgL/BUB98nIsnag03+aVsnATAN3EaIlBERJ+4g5D09OgkAsOuMUEkjIonaCzwc9ps6DYBp4FbUFyCSFrfTwRZ+nQYAwG60SEgkDZ6ng7M/RAuAaeBz6D6CIj5NA5+hww18owQA2NTgtqYcikgiNtNizX8zUQMgGBHQ9uEi7k0CnyLCiFzUAADrffxKDM8jIuF8HRuR61gcAVDGeiD3x/BcItKeI1gfXKSNeuIIAIDDWFNEdxQWceN2YDzqk8QVAGBDgnVvPyQisdoB3E0MJ9w4A2ASuAUNC4okaQr4GLbpR2RxBgDATtQhKJKk+4GtcT1Z3AEQDAvqPgIi8RvHpuDHtkN33AEApzoEtY24SHzKwCeAg3E+aRIBANYh2NHcZBGp6wkSWHuTVABMAR9HlwIicTiMHU+TcT9xUgEAcAD4MFoyLBLFNNb035PEkycZAGBbh2lUQKRzm7Apv4lMsks6AIKNQ3Ym/DoieTQOfJQEmv6BpAMA7AYFH0YrBkXCmAJuJuE1Ni4CAOzGorehtQIi7foyEdb5t+sM1iT9EgDMYNsWLQOWOnlFkezaDNwIvJT0C7lqAYBdAtxEQr2ZIjmxH7gBR7fgcxkAYEODG7G1zCIy2zHs4N/r6gVdBwDANqwlkFjPpkgGTWE9/s+4fFFXfQDVZoCfY/uYvQk/ISSSJmVsd58v4HgNjY8AAPuBfwq8AjjPSwUi6fEANtX3N65f2FcAAPwO+DEwBPyxtypE/Hoc+CAxbfARlu/m9zGsP0D3GZQiGgM+gMdOcd8BAPbDb8R+GSJF8RzwHmylnzdpCACAQ9gvY7vvQkQc2A1cRwy7+kaVlgAA+2W8k4g3OhBJud3ABhyO9TeTpgAA+6X8BTZtWCRvXsAO/t2+CwmkLQDAQuCdaMqw5Ms+7O86NQc/pDMA4FQzSSEgebAPa9mm7vI2rQEAsAu4ihT+0kRC2A1cQ0o7uNMcAGDXTKlMTpE2BC3Z1PZppT0A4FTH4I98FyISwk5S1uFXTxYCACwENuB4pZRIh7YBbyPlBz9kJwDA9hK4Dvhn34WINPEUdrLKxD0xfC4G6sRxbMrwfGAFMMdvOSKzfBOb2//fvgtpV9YCAGwjkS1Y6+U84Ay/5YgwDXwJ2/36fz3XEkoWAwDgt8APgP8B3gC8zG85UmDHgVuAz1bez5SsBgDA/wP/DvwMC4F+v+VIAb0I/BVwL7bDVeZkqROwnjK2d/qlaJhQ3NoJXI5d9zvdxitOWW4BBGaAX2G9r3Ox3YWyHmySXmXgEeB6bKLajNdqIsrTgXIY21J5I9Y0E4nbEeBD2N4VhzzXEos8BQDY1sr3AhdjtyMTicsY8GfA3eRoS/s8XALUmsHGYTdh12bnAN1eK5IsmwD+HvhbbNOaTDf5a+UxAAJTwPewvdfOBhb4LUcyaAdwLfANPGzZ7UKeAwAsrf8TeAwbNlyB5gxIa1PYTTr+khx09DWT9wAIvIS1BsaARdi9CDSNWGqVgR9inXz3ksGJPWHlrROwmWnscuByrCfX63bMkjqHsL+LS4GtZHhsP4yitACqncBmEG4C5gF/hNYTFNkUcD82rv9s5ePCKFILoFoZW675LuAtWMug7LUica2MzR69GJs7Mk4B/waKGgCBE8B3sfHd95GRNdwS2V7soL+QAjX36yniJUA9J7C7FT+EdRieDZzltSJJwn7g08CN2K49mVzAEycFwGyT2DLjR4GXA0uBM71WJHE4CNyKTRUfI6dj+p1QAJxuBvg18CQ2f+AsrKNQQZA9h4HbgPdj+0nmZgpvXBQAjc1gG448AXwb6y9ZDPT4LErash/4R2wiz9MUYDy/U3P4pO8SMqMEDGKTRN4BjPgtR2qUsdGcO7HQnvBbTjYoADrTB6zFwmAtahX4NAk8DtyFBUDhO/bCUABE0wUMY9uVv6PyvrgxDjwM3ENBx/DjoACITx+wDguDtUCv33Jy6Sh2tn8I2++hULP2kqAAiF8JGAAuwm5uuhZtWBrFJLAZeBDryZ9AZ/vYKACSVcIO/nXYlOOLsH0LpbkJ7Az/JLZm40V00CdCAeBOCbtMGMWmHq8BlmH9CEVXxqbnPoMN223Dzvw66BOmAPCnhO1StBoLhFFsr4KirM84ii3G+VfswN+HDnjnFADpUcI2KlkDvA7bvWg5+eg/mAJ2YVts/bjyNjjgddB7pABIr1LlMQKsxBYorcSCYSHpbCmUsem3+yqP/wC2Ywf/FDrYU0cBkE1zsdbCEDb34NU1H89L8LWPVD3GgV9gB/sL2BRczcDLEHVAZdPRyuP5Bp/vxUKiH+t4DB4Dlbf9nNoqvUz9g3YKO8hfrLxWcNDrLJ4jvweb+hBW2lgkewAAAABJRU5ErkJggg==";
        }
        /// <summary>
        /// The same mark as Green64BitsImage in red: the mapping has unsaved changes.
        /// </summary>
        public static string Red64BitsImage()
        {
            // Like the other image helpers, this returns a bare Base64 literal with no data-URL
            // prefix.
            return "iVBORw0KGgoAAAANSUhEUgAAAQAAAAEACAYAAABccqhmAAAOhUlEQVR42u3dfYSVWxvH8W2MjGSMJEeSMZIkIzlGf2SMJOORjBxJkiQ5khxHkiSSI0kyjiTJSJJkJEmSZCRJkiNJMsYxkowkGUmynnU9+9qPaTf7/X5ZL98/Pn8dOnXda/32fa/XgikUCgjSPGuJtcpaZ222dqjd1v5Z7NT/vsXaZPVbK63F1lxqGh6K4G/n7tVOutc6ZV2zHltvra+WScEX/fPl/3PdOm39oYGxWv9ePB8CAAlos+ZYy/TX+5g1ar22vqfUwVslf69x67aGwy4Nhjn67+G5EgCo0uG7rEHruDVmfXa0ozdK/h0PNRTkbaGbQCAA6PCFwgL9dR+2nqb46u7qm8IFa5u1iEAgAGLQroNqB6wH+k1t8L9AeGGdsQZ0wJFAIACCII15g/W39cbh73eXvLMu6dtRF2FAAPhGBr3WWmd11JxO3bxP1lVrI7MMBIDrr/cy537C8ZF6n73V8ZI1GrK0OwLAiYG8PTqIR6fPbszguS5eWsgnAgGQx699r37Xv6dD5uqjzibwVkAAZLICT+ax71vf6HxOkefxSJ8Py5YJgETJSPTv1is6mhde6GdZJ22XAGiFfN//aU3Qqbw0rmsuFtCWCYBG/GIdsSbpREGY0AHDLto2AVCNvDLuo+MH65VueWY9AQHwgw5ryHpGJ4nCc11l2EEAMJ0n00d3GNWPctbgtm5XbicA4iOn3JyzpukMUfus25QXEQDxzOXLkVj/0vhRNlC4M7Y1BLEt25XXvXss2UWVJca3dct2GwEQ1ui+zAd/oJGjDlPaXjoJAP9/9Vfp0l1+9dGohzpI3EYA+Dm1t5vNOkhgs9GBUNcOhDzCf4mpPSQ8NrAstLeBEF/51+lmEBoukiYrRLeFtO04tOm9Q6Z4hBSNFWmRk5vlHIj5BIA75AqsUQb6kCEZWF5OAOT/yv8ra/iR43bjDT6PC/i+jv83UzxCmsaIPGcJdvm6n8DnY7f3m3CuzoLf5IKXIz4uI/Z1Vd9JE881WvBnd6FsLusiANIjI68jDPbBYVeMR0eQ+XZM13UaGDxwy5ftxT6t7LtNw4JH5PLXbgKgdVLEMRoUPCTtdikBQOdHvJ7qHgICgM4PQoAAoPODECAAqg740flBCEQYADJ1coeGgoA9dml2wKXOv5CpPkQ0O7CEAPhxhR+LfBCTe7q4LfoAmKdrqGkUiM2NvJcNu7Cr75jh7D7E63KeG4jyPsxjr26lpCEgZmfz2kqcZ+eX21k5vw8ovgHLeZbtsQRAn+EkH2AmuaR2u8n4eLG8DvB8zgMHfiJXkvWHHAByms8oDxqo6KXVE2IAyIj/CcNpPkAtN01GF5NmOei3nRF/oC7fdXq8PZQA6GXQD2iInHi9LoQAkGW+D3igQMP+SXu5cBaXd5zkQQItLRKa42sADPHdD7Tkiy6a8y4AZL5/nAcItGw8re3DaU75jfDggMTIhSMdvgTAFsPVXUDS+wV2+BAAcqbfGx4YkLgJ7V/OBoCM+l/gQQGpGU5ygVDSATDIqz+Q+q7BNS4GgJxq8pQHBKTuvknoAJEk1/of5MEAme0V2OVSACzXvcw8HCAb/5oEriBPauDvGg8E8G9AMIkAGGDgD8htx+DKPANAVvzd5UEAubncyltAqwGw0XCmP5D3ZqFVeQSATEM85gEAubvW7FtAKwGw1XC+H+ACGYPryzIAZFfSEwoPOONGM28BzQbAJn79Aed2C67NIgBk5P8BBQecc6vRt4BmAmA9I/+As2MBq9IMgHZNGYoNuOm8aeB+wUYDYAWr/gCnfWpkj0CjAXCKAgPOO5xGAMhdZZMUF3CenCI8L+kA2EphAW9sSzIAZPDvHkUFvPGoninBRi73ZPAP8Ics1FuTVACcoaCAlweGtBwAMvjH1d6AfyZNjcND673gk2ICfhpsJQBkRdEIRQS8danaysBaASBzie8pIuCtj6Z4Z0dTATBIAYFw1wTUCgDu+QPC2Cbc1mgAdDD6DwRBDg5d0GgADFA4IBhbGg2AsxQNCMbFRgJA1hC/oWhAUIuC2usNgGWGQz+B0KyuNwB2UywgOIfqCQCZLrhKsYDgjJVPB1b6/n9LsYDgyJb++bUCYCWFAoI1VCsA9lEkIFgnawXADYoEBOtBtQCQAYIpigQEvTtwTqUA6KZAQPBWVgqATRQHCN6uSgFwlOIAwTtfKQBGKQ4QvOezBUAbG4CAaBYEzS0PgC42AAFxDQTODIB+igLEtSKQFYBAxDsDZwbAMEUBonGxPABYAgzEtTX4hwB4RlGAaLwrD4APFAWISufMG4ApCBCX1RwCAsRrYykANlIMIL5NQawBAOJ1oBQAf1EMIDpHWQQEEACFEYoBxBsAnAMARBwA9ygGEG8APKYYQLwB8IJiAPEGwATFAOINgI8UAyAAABAAAGIKgEmKATAICIAAAEAAACAAAIQdAOMUA4g3AJ5SDCDeALhDMYB4A+AKxQDiDQCOBAMiDoDDFAOINwD2UAwgOodLAbCZYgDR2VEKgH6KAUSnvxQAyygGEJ3uUgDMsb5SECAa36z2UgCI1xQFiIbs/ynMDIDbFAWIxlh5AJyhKEA0LpUHwF6KAkTjSHkArKcoQDSGygOgm6IA8UwBlgdAu/WZwgDB+2C1lQeAeEhxgDhmAGYLgNMUBwjecKUA2EJxgODtrBQAPRQHCN7qSgEgAwNvKRAQrC9WR6UAEDcpEhD0AGBbtQA4QpGAYB2b2d9nCwBWBALhGqgVAJ0sCAKC9MmaWysA5PuAi0KA8Nyd+f1fKQDEfooFBOdQeV+vFADLre8UDAhKX70BIBuDOCIMCMeUKZ79WVcAiL8pGhCMa+Xf/7UC4D8UDQjGb7P182oB0KnTBhQP8JtM63c1GgDyunCd4gHeuzHb63+tABBDFA/w3rZKfbxWAMyz3lNAwFvT1oJmA0BeG85TRMBbtyq9/tcTAAXdPEAhAT/trta/6wkAOTzgDYUEvNz880urASBOUEzAO5ervf43EgC9pnidMEUF/PC9fO9/KwEgewPuU1TAG89nW/vfbACIzRQV8Mb+evp1IwEgJ4m8orCA8z7WGvxrJgDEnxQXcN5IrcG/ZgNgoSleLEiRAXcH//rr7dONBoCkCucEAO56Us/gX7MBIFaY4u0iFBvwaONPUgEgU4KjFBpwzkvdwJdqAIg11lcKDjhlT6N9udkAkLcADgsB3CGH+HZmFQBiFWMBgL+//q0GQLtuNqD4QP7LfjuzDgCx0nCPIJCnb7pMv5BHAMhbwEUeApCbO43M+ycdAKVrxDg+HMjetM7IFfIMAFkdeIqHAWTuvL6F5xoABd15NM4DATIjd/31tNp3kwoAscNwozCQlUP17vjLKgDkvIC7PBggdU9Nhau+8gwA0ce0IJAqWXy3Pqk+m3QAyIDEaR4SkJpzrQ78pRkApQFB7hEAkjdhLU6yv6YRAGK74RhxIOmTfnYk3VfTCoAO9gkAibqpA+1eBIBYwqcAkIh3uu+m4FMAiE1sGQZa3uyzJ4k5/zwCQEYrh3mIQNOup/Hqn1UAlI4Sf8aDBJoa9e9Js39mEQBigB2DQMMLfobS7ptZBYB8vxxhrwBQt9NJLvjJOwCEHFl0gwcL1HTPmp9Fv8wyAEpTgy95wEBFsq1+WVZ9MusAEP26l5mHDfxIbvUdzLI/5hEAMh4g1xdN88CBHwb9UpvvdykASusDDrJfAPj/Ov/jpoXDPX0LgNIBItw0DBQKI6bBO/1CCAAhp5pcoQEg8k0+C/Lqg3kHQEH/8TdpCIjQfVM8P6MQcwCIRVoMGgVi8djqzrvvuRIABS3GExoGIvAiy7l+XwKgoEV5SgNB4J1/pSt9zrUAKIXAcxoKAvTKpc7vagCUbh1myTBCIqdj/epaX3M1AEQvIYCAOn+fi/3M5QAo3TzMmAB8/+Zf5Wofcz0AGBgEA36RB0ApBB7RoOCRZ653fp8CoHSWAJePwgcPraU+9CufAqB07dgoDQwOu20Svr6LAPh578CI4XxBuOeaKZ6CXSAA0j9f8IT1lUYHB8i5FsO6u7VAAGRDDk/YazhuHPn6bB0wxfswCwRA9seLyfVjkzRE5OC9tdVkcHw3AVA9BHqZJkQO03x9JuMz/AiA6jMEFw3nDCJdMvh81RTPsPC+34QUAAX9Dtutr2Y0ViRtSsed5obSZ0ILgNInwWprjAaLBN3XNf1tIfWXEANg5oGjx3WUlgaMZsks0xEfp/hiD4DS28A6wwEjaI5sQlsb2q9+TAFQslAXDrFmAPWQW3pOmxyP6yYA0rmNaI31gGXEqDLCLxt5Bnye2ycAqpunI7nvaPCY4a22i86Y+kOMAVAaG5DtmlfYT8DrvnXBFI+lb4utL8QaADP3E8h1zI/5LIjydf9RTK/7BED1z4Jdpnh4I50jfK9N8SruebG3fTr/z2cNHLU+0EmCNG79Yc2nrRMA1cYHevS7cJpOEwTZLXowhmk9AiDZIFihG4wIAj+90ze6hbRnAqCVIJD7Cc5aH+lU3rzqH9Ydom20YQIgqSCQk4mPaQOjo7k5qr8ttrl8AiCfWYMh65bOI9MB8zOt+/P7dVqX9kkAZLq8eKnuOpygM2ZqQvd39PCaTwC48law2brJoGFqZHpWjoTfYDw9hJMAiGOsYL5+i46yAzGRV3wJ1S26J59fewLAqzDo0sZ7hQVGDR3CIeMrvzOSTwCEFAYyOr3RFC+R+MdwgOnMEfxXWpdB/Zyi0xMAwQfCIn07uKDr079H9j0vv/L7TPH2Zzo8ARB9IMiW1J3WOZ3TDmX8QKZKn+hiqu26sKqdTk8AoHogtOuvo7wl/GWKN89OOvymIH8vOVhjTJdQ7zfFU5jm0tkJACRHZhnkiOpN2snO6IyDHGI5lXInn9LvdTk667Ipnpi7Vf8+rMAjAOAA+cVdrJuZ5PqqdRoWO0zx2KtDuknmqHbg/bPYo+sa1uqfs5Bf8fD8F5l9mbPr08dUAAAAAElFTkSuQmCC";
        }
        /// <summary>
        /// A transparent 1x1 PNG, shown where a user or company has no logo (the initials are
        /// drawn over it).
        /// </summary>
        public static string Blank64BitsImage()
        {
            return "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=";
        }
        /// <summary>
        /// The Base64 image data of a logo as the server sends it, which may be a data URL
        /// ("data:image/png;base64,...."): the part after the comma, or the whole text when there is
        /// no prefix. Null gives an empty string.
        /// </summary>
        public static string GetBase64BitStrringFromString(string logo)
        {
            // Checked first because IndexOf below would throw on a null reference.
            if (logo == null)
            {
                return string.Empty;
            }
            // Only the first comma splits the text, so "data:x;base64,AB,CD" yields "AB,CD". With
            // no comma IndexOf gives -1 and the whole text is kept.
            int comma = logo.IndexOf(',');
            // Trim runs on both branches, so whitespace around the Base64 data is removed even
            // when there is no prefix.
            return (comma >= 0 ? logo.Substring(comma + 1) : logo).Trim();
        }
        /// <summary>
        /// Initials of a name: the first letter of each word in upper case, e.g. "john smith" gives
        /// "JS". Null or blank gives an empty string.
        /// </summary>
        public static string FirstLetterOfEachString(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                return string.Empty;
            }
            // Only the space character separates words, so "john\tsmith" gives "J".
            // RemoveEmptyEntries drops the empty pieces that doubled spaces would create, so every
            // word has at least one character and word[0] cannot fail. Every word counts, so "a b
            // c d" gives "ABCD". char.ToUpper follows the current culture.
            return new string(name.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(word => char.ToUpper(word[0])).ToArray());
        }
        /// <summary>
        /// Serialises any object to JSON text with JavaScriptSerializer. Any exception, for example
        /// from a circular reference, gives an empty string and nothing is logged. A successful
        /// call never returns empty (null serialises to "null"), so an empty result means
        /// serialisation failed.
        /// </summary>
        public static string JsonObjectToString(Object objectString)
        {
            try
            {
                var jss = new JavaScriptSerializer();
                // Raises the serializer's length limit to the largest possible value, so big
                // objects are not rejected for exceeding the default maximum.
                jss.MaxJsonLength = Int32.MaxValue;
                String jsonString = jss.Serialize(objectString);
                return jsonString;
            }
            catch (Exception)
            {
                return string.Empty;
            }

        }
        /// <summary>
        /// Returns the claims of a compact JWT as JSON text. It parses the token with
        /// JwtSecurityToken and then strips the header part, so that UserTokenVerify can
        /// deserialise the rest directly. Any parse error is logged and an empty string is
        /// returned.
        /// </summary>
        public static string TokenDecode(string encryptedAccessToken)
        {
            string decodedvalue = string.Empty;
            try
            {
                // "Bearer " is seven characters, so Substring(7) returns exactly the text passed
                // in. A null token becomes an empty string here, fails to parse below and ends in
                // the catch.
                string accessToken = "Bearer " + encryptedAccessToken;
                string stringtobevalue = accessToken.Substring(7);
                // The constructor only reads the header and payload from the compact form; no key
                // is involved here.
                JwtSecurityToken decodedvalue2 = new JwtSecurityToken(stringtobevalue);
                // JwtSecurityToken.ToString yields the header JSON and the payload JSON joined by
                // a dot, for example {"alg":"HS256"}.{...claims...}.
                decodedvalue = decodedvalue2.ToString();
                // Only these three exact header texts, each with its trailing dot, are removed. A
                // header with other fields or another algorithm stays in front of the payload, and
                // the result is then no longer a single JSON object.
                decodedvalue = decodedvalue.Replace("{\"typ\":\"JWT\",\"alg\":\"HS256\"}.", "");
                decodedvalue = decodedvalue.Replace("{\"alg\":\"HS256\",\"typ\":\"JWT\"}.", "");
                decodedvalue = decodedvalue.Replace("{\"alg\":\"HS256\"}.", "");
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
            }
            return decodedvalue;
        }
        /// <summary>
        /// Current UTC time as whole milliseconds since the Unix epoch, in decimal digits; one
        /// second past the epoch would give "1000".
        /// </summary>
        public static string GetCurrentDataTimeMilisecond()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }
        /// <summary>
        /// Same as the overload above, shifted by the given number of minutes before conversion:
        /// minutes = 5 adds 300000 to the value, and a negative count moves it into the past.
        /// </summary>
        public static string GetCurrentDataTimeMilisecond(int minutes)
        {
            DateTimeOffset time = DateTimeOffset.UtcNow;
            time = time.AddMinutes(minutes);
            long milliseconds = (time.ToUnixTimeMilliseconds());
            return milliseconds.ToString();
        }
        /// <summary>
        /// True only while the token's exp claim is still later than the current UTC time. The
        /// token goes through TokenDecode and is then deserialised into LoginUserRootObject.
        /// Nothing here catches exceptions. If decoding fails, the empty text deserialises to null
        /// and reading exp throws. A lastLoginDateTime that is not a valid long also throws.
        /// </summary>
        public static bool UserTokenVerify(string token, string lastLoginDateTime)
        {
            bool boolean = false;
            string decodedvalue = TokenDecode(token.ToString());
            LoginUserRootObject decodedObject = Newtonsoft.Json.JsonConvert.DeserializeObject<LoginUserRootObject>(decodedvalue);

            // exp is read as seconds since the Unix epoch (it is added with AddSeconds below),
            // while lastLoginDateTime is read as milliseconds.
            long res = long.Parse(decodedObject.exp.ToString());
            long resVerify = long.Parse(lastLoginDateTime.ToString());

            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime date = dt.AddMilliseconds(resVerify).ToLocalTime();
            DateTime convertResult = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(res);
            DateTime dateTimeFromSeconds = DateTime.UtcNow;
            // The comparison is strict: an exp equal to the current instant already counts as
            // expired. An exp 3600 seconds ahead of now gives true.
            if (convertResult > dateTimeFromSeconds)
            {
                boolean = true;
            }
            else
            {
                boolean = false;
            }
            return boolean;
        }
        /// <summary>
        /// Formats a millisecond Unix timestamp as local time in the form "dd/MM/yyyy hh:mm tt".
        /// This is a 12-hour clock with the culture's AM/PM designator, so midday UTC seen from a
        /// UTC+2 zone shows "02:00 PM". Text that is not a valid long is logged and gives an empty
        /// string.
        /// </summary>
        public static string GetDateFromTimeMilisecond(string lastLoginDateTime)
        {
            string datetimestring = string.Empty;
            try
            {
                long resVerify = long.Parse(lastLoginDateTime.ToString());
                DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // ToLocalTime uses the time zone of the machine running this code, not the user's.
                DateTime date = dt.AddMilliseconds(resVerify).ToLocalTime();
                datetimestring = date.ToString("dd/MM/yyyy hh:mm tt");
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
            }
            return datetimestring;
        }
        /// <summary>
        /// Builds an id by concatenating four parts: the prefix, the current Unix milliseconds, a
        /// random number from 1000 to 9998 and count. For prefix "dev", time T, draw 4821 and count
        /// 0 the result is "dev" + T + "48210". Two calls in the same millisecond with the same
        /// prefix and count differ only through the random part. The parts have no separator, and
        /// count can have any number of digits.
        /// </summary>
        public static string GetClientId(string objectTypes, int count = 0)
        {
            return objectTypes + DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString() + RandomNumber(1000, 9999).ToString() + count.ToString();
        }
        public static string GetServerId()
        {
            // Gives the 32 hexadecimal digits of a new GUID with the hyphens removed, the same
            // text as Guid.ToString("N").
            return Guid.NewGuid().ToString().Replace("-", ""); ;
        }
        /// <summary>
        /// Builds a new list on each call, so callers may change it freely. The list order is the
        /// display order, not id order: 99 comes after 2, and 4 after 6. The -1 entry is a
        /// placeholder "Select" row and comes first.
        /// </summary>
        public static List<ContainerTypes> GetContainerTypes()
        {
            List<ContainerTypes> containerType = new List<ContainerTypes>();
            containerType.Add(new ContainerTypes { id = -1, name = "Select Container Type" });
            containerType.Add(new ContainerTypes { id = 1, name = "Category" });
            containerType.Add(new ContainerTypes { id = 2, name = "Template" });
            containerType.Add(new ContainerTypes { id = 99, name = "Template Category" });
            containerType.Add(new ContainerTypes { id = 3, name = "Digital Three Phase Electric Meter" });
            containerType.Add(new ContainerTypes { id = 5, name = "Digital Water Meter" });
            containerType.Add(new ContainerTypes { id = 6, name = "Digital Heat Meter" });
            containerType.Add(new ContainerTypes { id = 4, name = "Digital Gas Meter" });
            containerType.Add(new ContainerTypes { id = 7, name = "Digital Hybrid Meter" });
            containerType.Add(new ContainerTypes { id = 8, name = "Digital Single Phase Electric Meter" });
            return containerType;
        }
        /// <summary>
        /// True when any policy name equals policyName after trimming space characters only, so
        /// tabs still count and case must match. A null list gives false, and so does an empty one.
        /// A null policyName, or a policy with a null name, throws once the loop reaches it.
        /// </summary>
        public static bool CheckPolicy(List<Policy> policies, string policyName)
        {
            if (policies != null)
            {
                foreach (Policy item in policies)
                {
                    if (item.name.Trim(' ') == policyName.Trim(' '))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// Operator choices for a dropdown. The ids are strings, and "-1" is a placeholder row. A
        /// new list is returned on every call.
        /// </summary>
        public static List<AggregationOperator> Operators()
        {
            List<AggregationOperator> containerType = new List<AggregationOperator>();
            containerType.Add(new AggregationOperator { id = "-1", name = "Operator Type" });
            containerType.Add(new AggregationOperator { id = "1", name = ">" });
            containerType.Add(new AggregationOperator { id = "2", name = "<" });
            containerType.Add(new AggregationOperator { id = "3", name = ">=" });
            containerType.Add(new AggregationOperator { id = "4", name = "<=" });
            containerType.Add(new AggregationOperator { id = "5", name = "=" });
            containerType.Add(new AggregationOperator { id = "6", name = "!=" });
            return containerType;
        }
        /// <summary>
        /// Random.Next excludes its upper bound, so RandomNumber(1000, 9999) returns 1000 to 9998.
        /// A min greater than max throws ArgumentOutOfRangeException.
        /// </summary>
        public static int RandomNumber(int min, int max)
        {
            return random.Next(min, max);

        }
        /// <summary>
        /// Doubles each single quote, the SQL way of writing a quote inside a string literal:
        /// "O'Brien" becomes "O''Brien". A null string throws.
        /// </summary>
        public static string handleSingleQuotes(string str)
        {
            return str.Replace("'", "''");
        }
        /// <summary>
        /// Same result as handleSingleQuotes above; only the capitalisation of the name differs.
        /// </summary>
        public static string HandleSingleQuotes(string str)
        {
            return str.Replace("'", "''");
        }
        /// <summary>
        /// Appends FixStrings.TEMPLATE_SYMB to the name when type parses to 2. int.Parse accepts "
        /// 2" and "02" as well. A type that is null or not a number is logged, and the name is
        /// returned unchanged.
        /// </summary>
        public static string SetTampletSubInContainerHeader(string type, string containerName)
        {
            string temp = string.Empty;
            try
            {
                if (2 == int.Parse(type))
                {
                    temp = containerName + FixStrings.TEMPLATE_SYMB;
                }
                else
                {
                    temp = containerName;
                }
            }
            catch (Exception ex)
            {
                temp = containerName;
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
            }
            return temp;
        }
        /// <summary>
        /// For value 5 with a non-empty ipAddress, the address is shown in brackets after the name:
        /// name "Dev" and ipAddress "ip" give "Dev (ip)". Every other value returns the name alone.
        /// A null ipAddress with value 5 throws on Length, and the catch also returns the name.
        /// </summary>
        public static string SetIPAddressInDeviceHeader(int value, string name, string ipAddress = "")
        {
            string temp = string.Empty;
            try
            {
                if (5 == value)
                {
                    if (ipAddress.Length > 0)
                    {
                        temp = name + " (" + ipAddress + ")";
                    }

                    else
                    {
                        temp = name;
                    }

                }
                else
                {
                    temp = name;
                }
            }
            catch (Exception)
            {
                temp = name;
            }
            return temp;
        }
        /// <summary>
        /// Maps one set of container type codes, given as strings, onto another numbering, for
        /// example "4" gives 10 and "99" stays 99. No input maps to 9, since "3" gives 8 and "4"
        /// gives 10. Any text not listed, including null, gives 0.
        /// </summary>
        public static int ContainerTypeId(string value)
        {
            switch (value)
            {
                case "1":
                    return 6;
                case "2":
                    return 7;

                case "3":
                    return 8;

                case "4":
                    return 10;

                case "5":
                    return 11;

                case "6":
                    return 12;

                case "7":
                    return 13;

                case "8":
                    return 14;

                case "9":
                    return 15;
                case "10":
                    return 16;
                case "99":
                    return 99;

            }
            return 0;
        }
        /// <summary>
        /// Decides whether an item with code fromBacnet may be dropped onto a target with code
        /// toMivonoOrMelvobex. Both codes go through int.Parse with no catch, so non-numeric text
        /// throws.
        /// </summary>
        public static bool IsBacnetDropableInMelvobexOrMivono(string fromBacnet, string toMivonoOrMelvobex)
        {
            bool returnVal = false;
            var valueFromBacnet = int.Parse(fromBacnet);
            var valueToMivonoOrMelvobex = int.Parse(toMivonoOrMelvobex);

            // Codes 1 to 4 and 993, 994, 996 and 997 may go onto targets 6, 7, 9, 15, 16 or 99;
            // for example from "3" to "15" gives true.
            if (valueFromBacnet == 1 || valueFromBacnet == 2 || valueFromBacnet == 3 || valueFromBacnet == 4 || valueFromBacnet == 993 || valueFromBacnet == 994 || valueFromBacnet == 996 || valueFromBacnet == 997)
            {
                if (valueToMivonoOrMelvobex == 6 || valueToMivonoOrMelvobex == 7 || valueToMivonoOrMelvobex == 9 || valueToMivonoOrMelvobex == 15 || valueToMivonoOrMelvobex == 16 || valueToMivonoOrMelvobex == 99)
                {
                    returnVal = true;
                }
            }
            else
            {
                // Of this second group, only source 9 can ever return true, and only onto targets
                // 6, 7 or 99. So from "9" to "7" is true, from "9" to "15" is false, and the other
                // listed sources are always false, as is any code in neither group.
                if (valueFromBacnet == 6 || valueFromBacnet == 7 || valueFromBacnet == 8 || valueFromBacnet == 9 || valueFromBacnet == 10 || valueFromBacnet == 11 || valueFromBacnet == 12 || valueFromBacnet == 13 || valueFromBacnet == 14 || valueFromBacnet == 99)
                {
                    if (valueFromBacnet == 9 && (valueToMivonoOrMelvobex == 6 || valueToMivonoOrMelvobex == 7 || valueToMivonoOrMelvobex == 99))
                    {
                        returnVal = true;
                    }
                }
            }
            return returnVal;
        }
        /// <summary>
        /// Returns the number after the first ':' in text of the form host:port, for example
        /// "host:8080" gives 8080. Text without a colon makes the index fail, and a non-numeric
        /// port fails to parse; both are logged and give 0.
        /// </summary>
        public static int GetPortNoFromIpAddress(string ipAddress)
        {
            int valueInInt = 0;
            try
            {
                var getIdValue = ipAddress.Split(':');
                valueInInt = int.Parse(getIdValue[1].ToString());
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
            }
            return valueInInt;
        }
        /// <summary>
        /// Extension method that returns the text before the first ':', or the whole text when
        /// there is no colon. An empty string returns empty without splitting. A null string throws
        /// on Length, and the catch logs it and returns empty.
        /// </summary>
        public static string GetIpFromIpPort(this string ip)
        {
            string valueInString = string.Empty;
            try
            {
                if (ip.Length > 0)
                {
                    var getIdValue = ip.Split(':');
                    valueInString = getIdValue[0].ToString();
                }
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
            }
            return valueInString;

        }
        /// <summary>
        /// Returns every colon-separated part, so "8:3" gives {"8", "3"} and text without a colon
        /// gives a single element. A null input is logged and returns null. Callers must therefore
        /// check both for null and for the number of parts before indexing.
        /// </summary>
        public static string[] GetIdAndTypeFromBacnetValue(string strValue)
        {
            string[] getIdValue = null;
            try
            {
                getIdValue = strValue.Split(':');
            }
            catch (Exception ex)
            {
                EtLogs.WriteLine(FixStrings.TraceErrorString + GetCurrentMethodName() + ex.Message);
            }
            return getIdValue;
        }
        /// <summary>
        /// A fresh UserLoginDetail with only name set to "User"; every other member keeps its
        /// default value.
        /// </summary>
        public static UserLoginDetail GetLoginInstance()
        {
            UserLoginDetail userLoginDetail = new UserLoginDetail();
            userLoginDetail.name = "User";
            return userLoginDetail;
        }
        /// <summary>
        /// Turns a BACnet property value into display text, choosing the format by property
        /// identifier. Null gives an empty string. Any exception in the formatting falls back to
        /// value.ToString(); every throwing step comes after the null check, so value is non-null
        /// there.
        /// </summary>
        public static string ModifiedBacnetProperties(Object value, BacnetPropertyIds propertyIdentifier)
        {

            string returnString = "";

            try
            {
                if (value != null)
                {
                    if (propertyIdentifier == BacnetPropertyIds.PROP_LAST_RESTORE_TIME)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            // An array's ToString yields its type name, such as
                            // "System.IO.BACnet.BacnetValue[]". Here only the full
                            // "System.IO.BACnet." prefix is removed before " Array" is appended,
                            // so "System.Object[]" keeps its prefix.
                            returnString = value.ToString().Replace("System.IO.BACnet.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }
                    }

                    else if (propertyIdentifier == BacnetPropertyIds.PROP_LOCAL_DATE)
                    {
                        // Unboxes straight to DateTime; a value of any other type throws
                        // InvalidCastException, and the catch returns its plain ToString.
                        returnString = ((DateTime)value).ToString("dd/MM/yyyy");
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_LOCAL_TIME)
                    {
                        // "hh" is the 12-hour clock, so the AM/PM designator from "tt" is what
                        // tells morning from afternoon.
                        returnString = ((DateTime)value).ToString("hh:mm:ss tt");
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_OBJECT_LIST)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            // Only "System." is removed, so "System.Object[]" becomes "Object[]
                            // Array", while a BACnet element type would keep its "IO.BACnet."
                            // part.
                            returnString = value.ToString().Replace("System.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }

                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_PROPERTY_LIST)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            // The two replacements run in order: "System.IO.BACnet.BacnetValue[]"
                            // first becomes "IO.BACnet.BacnetValue[]" and then "BacnetValue[]
                            // Array". Other System types lose only "System.".
                            returnString = value.ToString().Replace("System.", "");
                            returnString = returnString.ToString().Replace("IO.BACnet.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_OBJECT_TYPE)
                    {
                        // Enumerated properties are parsed to an int, cast to the matching library
                        // enum and shown as "name : number". A number with no enum member shows
                        // the number twice, such as "n : n". Text that is not an integer throws,
                        // and the catch falls back to ToString.
                        int val = int.Parse(value.ToString());
                        returnString = ((BacnetObjectTypes)val).ToString() + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_BACKUP_AND_RESTORE_STATE)
                    {
                        int val = int.Parse(value.ToString());
                        returnString = ((BACnetBackupState)val).ToString() + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_SYSTEM_STATUS)
                    {
                        int val = int.Parse(value.ToString());
                        returnString = ((BacnetDeviceStatus)val).ToString() + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_SEGMENTATION_SUPPORTED)
                    {
                        int val = int.Parse(value.ToString());
                        // Removes the "SEGMENTATION_" prefix from the enum name, so a member named
                        // "SEGMENTATION_X" with value n shows "X : n"; the later branches strip
                        // their own prefixes the same way.
                        returnString = ((BacnetSegmentations)val).ToString().Replace("SEGMENTATION_", "") + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_UNITS)
                    {
                        int val = int.Parse(value.ToString());
                        returnString = ((BacnetUnitsId)val).ToString().Replace("UNITS_", "") + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_RELIABILITY)
                    {
                        int val = int.Parse(value.ToString());
                        returnString = ((BacnetReliability)val).ToString().Replace("RELIABILITY_", "") + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_EVENT_TIME_STAMPS)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            // Same two-step prefix removal as for PROP_PROPERTY_LIST; the schedule
                            // and effective-period branches below repeat it.
                            returnString = value.ToString().Replace("System.", "");
                            returnString = returnString.ToString().Replace("IO.BACnet.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_NOTIFY_TYPE)
                    {
                        int val = int.Parse(value.ToString());
                        returnString = ((BacnetEventNotificationData.BacnetNotifyTypes)val).ToString().Replace("NOTIFY_", "") + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_EVENT_STATE)
                    {
                        int val = int.Parse(value.ToString());
                        returnString = ((BacnetEventNotificationData.BacnetEventStates)val).ToString().Replace("EVENT_STATE_", "") + " : " + val.ToString();
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_WEEKLY_SCHEDULE)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            returnString = value.ToString().Replace("System.", "");
                            returnString = returnString.ToString().Replace("IO.BACnet.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }

                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_EXCEPTION_SCHEDULE)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            returnString = value.ToString().Replace("System.", "");
                            returnString = returnString.ToString().Replace("IO.BACnet.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }
                    }
                    else if (propertyIdentifier == BacnetPropertyIds.PROP_EFFECTIVE_PERIOD)
                    {
                        Type t = value.GetType();
                        bool arrayOrNot = t.IsArray;
                        if (arrayOrNot == true)
                        {
                            returnString = value.ToString().Replace("System.", "");
                            returnString = returnString.ToString().Replace("IO.BACnet.", "") + " Array";
                        }
                        else
                        {
                            returnString = value.ToString();
                        }
                    }
                    else
                    {
                        // Any property not listed above is shown with its plain ToString.
                        returnString = value.ToString();
                    }

                }
                else
                {
                    returnString = "";
                }
            }
            catch (Exception)
            {

                returnString = value.ToString(); ;
            }
            // Trims only space characters from both ends; tabs and line breaks are left in place.
            return returnString.Trim(' ');
        }
    }
}
